/*
 * Drives one item of a scrolling selection list. Each frame it measures its distance from the
 * screen centre, horizontally for burner and steelbar items and vertically for map items. Coming
 * within 180 fires it once: it selects and may save a burner or steelbar, or starts a map
 * animation. Moving away resets its animator and arms it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListElement : MonoBehaviour
{


    public bool thisElementHasBurner;
    public bool thisElementHasSteelbar;
    public bool thisElementHasMap;
    public GameObject animReadyChecker;
    /// <summary>
    /// One-shot guard: cleared when the item fires, set again on every frame the item is out of
    /// range.
    /// </summary>
    public bool playAnim;


    float middleOfScreenX;
    float middleOfTheMap;
    public GameObject mapHolder;
    float distanceLimit;
    int siblingIndex;

    // Use this for initialization
    void Awake()
    {

        // List position is the item number used for selection and the ownership lookup; only the
        // first item starts armed, the rest arm once seen out of range.
        siblingIndex = gameObject.transform.GetSiblingIndex();
        playAnim = false;
        if (siblingIndex == 0)
        {
            playAnim = true;
        }

        // Integer division, so a width of 1081 gives 540; positions are compared with these pixel
        // values directly.
        middleOfScreenX = Screen.width / 2;
        middleOfTheMap = Screen.height / 2;
        distanceLimit = 180;
                             


    }

    // Update is called once per frame
    void Update()
    {
        
        float difference = 0;
        if (thisElementHasBurner)
        {
            difference = Mathf.Abs(transform.position.x - middleOfScreenX);
        }


        if (thisElementHasSteelbar)
        {
            difference = Mathf.Abs(transform.position.x - middleOfScreenX);
        }

        if (thisElementHasMap)
        {
            difference = Mathf.Abs(transform.position.y - middleOfTheMap);
        }


        if (difference < distanceLimit)
        {

            if (playAnim)
            {
                if (thisElementHasBurner )
                {
                    GameManager.selectedBurner = siblingIndex;
                    GameManager.instance.UpdateBurner();
                    // The ownership string holds one character per item; 'b' saves this item as
                    // the chosen one, and any other character leaves the saved choice unchanged.
                    if (PlayerPrefs.GetString("burnerOwnage")[GameManager.selectedBurner] == 'b')
                    {
                        PlayerPrefs.SetInt("SavedBurner", GameManager.selectedBurner);
                    }
                    
                    playAnim = false;
                    gameObject.GetComponent<Animator>().SetInteger("State", 1);
                    SoundManager.instance.SpinClickFunction();
                }

                if (thisElementHasSteelbar )
                {
                    GameManager.selectedSteelbar = siblingIndex;
                    GameManager.instance.UpdateSteelbar();
                    if (PlayerPrefs.GetString("steelbarOwnage")[GameManager.selectedSteelbar] == 'b')
                    {
                        PlayerPrefs.SetInt("SavedSteelbar", GameManager.selectedSteelbar);
                    }
                    
                    playAnim = false;
                    gameObject.GetComponent<Animator>().SetInteger("State", 1);
                    SoundManager.instance.SpinClickFunction();
                }

                // Map items fire only while animReadyChecker is active; otherwise playAnim stays
                // set and they try again next frame.
                if (thisElementHasMap && animReadyChecker.activeInHierarchy)
                {
                    playAnim = false;
                    // Plays the animator on the eighth child of the first child, only when that
                    // child is active.
                    if(transform.GetChild(0).GetChild(7).gameObject.activeInHierarchy){
                       transform.GetChild(0).GetChild(7).GetComponent<Animator>().SetInteger("State", 1); 
                    }
                    
                }
            }
        }

        else
        {
            if (thisElementHasBurner)
            {

                if (transform.position.x > middleOfScreenX)
                {
                    gameObject.GetComponent<Animator>().SetInteger("State", 0);
                }
                else
                {
                    gameObject.GetComponent<Animator>().SetInteger("State", 0);
                }

            }

            if (thisElementHasSteelbar)
            {

                if (transform.position.x > middleOfScreenX)
                {
                    gameObject.GetComponent<Animator>().SetInteger("State", 0);
                }
                else
                {
                    gameObject.GetComponent<Animator>().SetInteger("State", 0);
                }

            }



            playAnim = true;
        }

    }


}
