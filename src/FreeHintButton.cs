/*
 * Wraps a button whose particle effect is shown exactly while the button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeHintButton : MonoBehaviour
{
    public Button MyButton;
    [SerializeField]
    private ParticleSystem particles;

    public void SetInteractable(bool interactable)
    {
        this.MyButton.interactable = interactable;
        this.particles.gameObject.SetActive(interactable);
    }
}
