/*
 * Holds a single Inspector-assigned GameObject reference for other scripts.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour {
    public GameObject RagdollObj;
    
}
