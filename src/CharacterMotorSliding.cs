/*
 * Serializable settings holder with an enable flag, a sliding speed and sideways and speed control
 * factors.
 */
using UnityEngine;

/// <summary>
/// Character motor sliding.
/// </summary>
[System.Serializable]
public class CharacterMotorSliding{
  
    public bool enabled = true;
    public float slidingSpeed = 15;   
    public float sidewaysControl = 1.0f;
    public float speedControl = 0.4f;
}
