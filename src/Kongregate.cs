/*
 * A MonoBehaviour holding a static instance slot and an empty Main method.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour
{
    public static Kongregate instance;

    public void  Main (){}
 }
