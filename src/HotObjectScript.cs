/*
 * Lets the hot object react to holes in one of two modes set by fullCollider: a full collider
 * calls the hole's EnterHole on touching any water tag, and a partial one keeps GameManager's
 * free-fall, hot-water and rock flags raised while inside.
 */
using UnityEngine;

public class HotObjectScript : MonoBehaviour
{
    public bool fullCollider;
    public ParticleSystem iceBreak;


    private void OnTriggerEnter2D(Collider2D col)
    {
        if (fullCollider)
        {
            if (col.gameObject.tag.Contains("Water"))
            {
                // Contains also matches HotWater, RockWater and BombWater; the water child must
                // sit directly under the HoleScript object.
                col.gameObject.transform.parent.gameObject.GetComponent<HoleScript>().EnterHole();
                SoundManager.instance.PlopSound();
            }
        }

    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (fullCollider == false)
        {
            if (col.gameObject.tag == "Water")
            {
                GameManager.freeFall = true;
            }

            if (col.gameObject.tag == "HotWater")
            {
                GameManager.inHotWater = true;
                GameManager.freeFall = true;
            }

            if (col.gameObject.tag == "RockWater")
            {
                GameManager.inRock = true;
                GameManager.freeFall = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (fullCollider == false)
        {
            // Leaving plain or hot water clears both flags and plays the ice break; leaving rock
            // clears only rock and free fall.
            if (col.gameObject.tag == "Water")
            {
                GameManager.freeFall = false;
                GameManager.inHotWater = false;
                iceBreak.Play();
            }

            if (col.gameObject.tag == "HotWater")
            {
                GameManager.freeFall = false;
                GameManager.inHotWater = false;
                iceBreak.Play();
            }

            if (col.gameObject.tag == "RockWater")
            {
                GameManager.inRock = false;
                GameManager.freeFall = false;
            }
        }
    }
}
