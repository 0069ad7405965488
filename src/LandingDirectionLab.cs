/*
 * Each click of the button plays the player Animator state named by landingName together with the
 * camera's default Animation clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class LandingDirectionLab : MonoBehaviour
{
    public Button playButton;
    public GameObject player;
    public Animation cameraAnimation;
    public Animator playerAnimator;

    public string landingName;

    private void Start()
    {
        playButton.onClick.AddListener(OnClickPlay);
    }

    private void OnClickPlay()
    {
        playerAnimator.Play(landingName);
        cameraAnimation.Play();
    }
}
