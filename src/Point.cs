using UnityEngine;

// A marker component on the wave dialog's object, removed when the dialog is closed.
public class Point : MonoBehaviour 
{
}
