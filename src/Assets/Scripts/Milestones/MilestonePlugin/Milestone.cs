/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;

public class Milestone : MonoBehaviour
{
    void Start()
    {
    
    }
    
    void Update()
    {
    
    }
}
