/*
 * Sets both pet cameras, when assigned, to draw over the full screen by giving each a viewport
 * that spans the whole normalized screen rectangle.
 */
using UnityEngine;

public class AfPetCamera : MonoBehaviour 
{
    public Camera PetCamera;
    public Camera PetZoomCamera;

    void Start()
    {
        if (PetCamera != null)
        {
            PetCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        }
        if (PetZoomCamera != null)
        {
            PetZoomCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        }        
    }
}
