/*
 * Wraps Unity's Social API for one leaderboard, whose id is held in hs, and for achievements.
 * Start authenticates the local user, schedules topScores for five seconds later and keeps the
 * object alive across scene loads. showHS and showAch call logIn and then open the platform UI
 * without waiting for the authentication callback. Every service call reports back through a
 * callback that only logs the outcome, except in topScores, which also stores the best score in
 * topScore.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using System;

[System.Serializable]
public class highscoreScript : MonoBehaviour {
	
	
	
	public GameObject gameCam;
	[HideInInspector]
	public string topScore;
	[HideInInspector]
	public bool andLogged;
	private string hs = "smash1";
	
	void  Start (){
		hs = "smash1";
		topScore = ""; 
		logIn();
		
		Invoke("topScores",5.0f);
		DontDestroyOnLoad(gameObject);
	}
	
	void  Update (){
		
	}
	

	void  showHS (){
		logIn();
		topScores();
		Social.ShowLeaderboardUI();
		
	}
	
	
	
	void  showAch (){
		logIn();
		
		Social.ShowAchievementsUI();
		
	}
	
	void  postScore ( float sc  ){
		Debug.Log("Reporting score " + sc + " on leaderboard");
		Action<bool> onReported = delegate(bool success) {
				Debug.Log ((!success) ? "Failed to report score" : "Reported score successfully");
		};
		// The cast to long truncates the float, so a score of 12.9 is reported as 12.
		Social.ReportScore((long)sc , hs, onReported);
	}
	
	void  unlockAch ( string ach  ){
		
		
		
		// The report is skipped only when checkAch returns true, which requires LoadAchievements
		// to run its callback before checkAch returns.
		if(checkAch(ach)){
			print ("Achievement " + ach + " already completed");
			
		}else{
			Action<bool> onReported = delegate(bool success) {
				Debug.Log ((!success) ? "Failed to report Achievement" : "Reported Achievement successfully");
			};
			Social.ReportProgress(ach, 100, onReported);
			
		}
		
	}
	
	void  logIn (){
		Social.localUser.Authenticate((bool success) =>{
			if (success) {
					Debug.Log ("Authentication successful");
					string userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id + 
					"\nIsUnderage: " + Social.localUser.underage;
					Debug.Log (userInfo);
		}
		else
			Debug.Log ("Authentication failed");
	}
		);}
	
	bool  checkAch ( String ach  ){
		bool found = false;
		Action<IAchievement[]> cb = delegate(IAchievement[] cache) {
			
			foreach (IAchievement entry in cache) {
				if (entry.id == ach) {
					found = true;
					break;
				}
			}
		};
		Social.LoadAchievements(cb);
		// found is only set if the service answers before this returns.
		return found;
	}
	
	void  topScores ()
	{
		Action<IScore[]> cb = delegate(IScore[] scores) {
			if (scores.Length > 0) {
				int numScores=scores.Length;
				// At most five entries are read, so with 8 scores only scores[0] to scores[4] are
				// logged, and topScore takes the tab-prefixed formatted value of scores[0].
				if(numScores>5)numScores=5;
				
				Debug.Log ("Got " + numScores + " scores");
				string myScores = "Leaderboard:\n";
				for (int i = 0; i < numScores; i++){
					if(i==0)topScore="\t"+scores[i].formattedValue;
					myScores += "\t" + scores[i].userID + " " + scores[i].formattedValue + " " + scores[i].date + "\n";
				}
				
				
			} else
				Debug.Log ("No scores loaded");
		};
		Social.LoadScores (hs, cb);
	}
}
