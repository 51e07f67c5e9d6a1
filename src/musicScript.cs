using UnityEngine;

[System.Serializable]
public class musicScript : MonoBehaviour
{
    
    /// <summary>
    /// Holds the setupScript read in Start; this script does not use it further.
    /// </summary>
    public GameObject setup;
    
    public AudioClip[] music;
    private setupScript setupSc;
    
    public musicScript ()
    {
    }
    
    public virtual void Start ()
    {
        setupSc = (setupScript)setup.GetComponent(typeof(setupScript));
        audio.clip = music[0] ;
        audio.Play ();
    }
    
    /// <summary>
    /// opt indexes music[]. Setting the clip stops the one playing, so the new one is started.
    /// </summary>
    public virtual void playTrack (int opt)
    {
        audio.clip = music[opt];
        audio.volume = 1;
        audio.Play ();
    }
}
