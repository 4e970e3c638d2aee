/*
 * Empty MonoBehaviour component with no fields and no event handlers.
 */
using UnityEngine;

public class PausePanelScript : MonoBehaviour
{
    
}
