/*
 * Charges a flame when the hot object leaves a hole's trigger without having entered that hole,
 * and counts each hole it passes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public class HoleTriggerScript : MonoBehaviour
{

    /// <summary>
    /// Set by HoleScript; when true, leaving this trigger costs nothing.
    /// </summary>
    bool enteredThisHole;
    public Animator errorFlashAnimator;



    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "HotObject")
        {
            if (!enteredThisHole)
            {
                if(GameManager.hasCompletedTutorial){
                    GameManager.heatFloat -= 1;
                    GameManager.instance.LoseFlame();
                }
                else{
                    GameManager.instance.TutorialMissedHot();
                }
                
                if (GameManager.heatFloat == 0)
                {
                    GameManager.instance.cameraShake.SetTrigger("Shake");
                    GameManager.currentDeathReason = "Hot";
                }
                errorFlashAnimator.SetInteger("State", 1);
                SoundManager.instance.FailFunction();
            }

            GameManager.holesInteractedWithThisGame += 1;
            // From the tenth counted hole on, every later exit calls SpawnCollectibles again.
            if(GameManager.holesInteractedWithThisGame >= 10){
                GameManager.instance.SpawnCollectibles(false);
            }
        }
    }

    public void SetEntered(bool entered)
    {
        enteredThisHole = entered;
    }
}
