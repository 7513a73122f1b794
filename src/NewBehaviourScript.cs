/*
 * Copies gain, WeakFactor and screenPos into the material's shader properties every fixed step,
 * skipping when there is no material.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
  public Material mat;
  public float gain;
  public float WeakFactor;
  public Vector2 screenPos;
  
  void Start()
  {    
    mat = GetComponent<Renderer>().material;
    
  }
  void FixedUpdate()
  {
    if (null != mat)
    {
        mat.SetFloat("_Gain", gain);
        mat.SetFloat("_Weaken", WeakFactor);
        mat.SetVector("_ScreenPos", screenPos); 
    }
  }
}
