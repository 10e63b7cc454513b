/*
 * Drives the depth map screens: a small panel for changing one map row's upgrade state, and the
 * scrollable list of depth rows built from PlayerPrefs. The change-state handlers pass a letter
 * for the row in selectedIndexToChangeState to WriteSaveString under "mapUpgradesSpeed". They then
 * redraw the map through UpdateMap in upgrades-only mode, which keeps the scroll position, and
 * close the panel with a curtain animation followed by a half-second coroutine. UpdateMap walks
 * every child of the chosen list holder in sibling order and shows rows up to six past the
 * player's best section. It styles each visible row as a layer header, a reached row, the current
 * row or a locked row, and fills the row's upgrade cards from four per-row letter strings. It adds
 * up the row heights as it goes, then measures the height above a target row to set the scroll
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Shows the panel and fills it for section index before the curtain sound plays. Closing goes
    /// through CloseChangeUpgradeScreen, which hides the panel only after a delay.
    /// </summary>
    public void OpenChangeUpgradeScreen(int index)
    {
        changeUpgradeStateScreen.SetActive(true);
        UpdateChangeUpgradeScreen(index);
        SoundManager.instance.CurtainFunction();
    }

    /// <summary>
    /// Sets the depth range label, then handles three tiers separately. For each tier it compares
    /// the saved Hiscore with that tier's requirement and switches on exactly one object of the
    /// locked/unlocked pair. The checks are independent, so a hiscore between two thresholds can
    /// unlock one tier while the next stays locked.
    /// </summary>
    public void UpdateChangeUpgradeScreen(int index)
    {
        // 3-tason shopin päivitys, katso onko deep mine, super slow, tai super speed valuable
        changeUpgradeStateAreaText.text = ((index - 1) * 100) + "-" + (index * 100);
        int hiscore = PlayerPrefs.GetInt("Hiscore");
        if (hiscore >= requirementToUpgradeToSpeed)
        {
            speedLockedObject.SetActive(false);
            speedUnlockedObject.SetActive(true);
        }
        else
        {
            speedLockedObject.SetActive(true);
            speedUnlockedObject.SetActive(false);
        }
        if (hiscore >= requirementToUpgradeToSuperSlow)
        {
            superSlowLockedObject.SetActive(false);
            superSlowUnlockedObject.SetActive(true);
        }
        else
        {
            superSlowLockedObject.SetActive(true);
            superSlowUnlockedObject.SetActive(false);
        }
        if (hiscore >= requirementToUpgradeToSuperSpeed)
        {
            superSpeedLockedObject.SetActive(false);
            superSpeedUnlockedObject.SetActive(true);
        }
        else
        {
            superSpeedLockedObject.SetActive(true);
            superSpeedUnlockedObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the curtain animator's State to 1 while the panel is still active. The coroutine below
    /// hides the panel afterwards, so the animation has a visible object to play on.
    /// </summary>
    public void CloseChangeUpgradeScreen()
    {
        SoundManager.instance.CurtainFunction();
        changeUpgradeStateCurtainAnimator.SetInteger("State", 1);
        StartCoroutine(CloseChangeUpgradeScreenOrder());
    }

    /// <summary>
    /// Waits half a second of scaled game time, then deactivates the panel. A second close call
    /// during the wait starts another coroutine, which deactivates an already inactive panel.
    /// </summary>
    IEnumerator CloseChangeUpgradeScreenOrder()
    {
        yield return new WaitForSeconds(0.5f);
        changeUpgradeStateScreen.SetActive(false);
    }

    /// <summary>
    /// Writes "b" for the row in selectedIndexToChangeState with no hiscore check, unlike the C to
    /// F handlers. That field must already hold the target row index when this runs.
    /// </summary>
    public void ChangeUpgradeStateToB()
    {
        WriteSaveString(false, "b", selectedIndexToChangeState, "mapUpgradesSpeed");
        // UPDATE FLAGS
        if (gameOverScreen.activeInHierarchy)
        {
            // The second argument true makes UpdateMap skip its scroll step, so the list does not
            // jump after a purchase. The first argument tells it whether the game-over view is
            // showing.
            UpdateMap(true, true);
        }
        else
        {
            UpdateMap(false, true);
        }
        CloseChangeUpgradeScreen();
    }

    /// <summary>
    /// Same flow as ChangeUpgradeStateToB, but writes "c" only when Hiscore meets
    /// requirementToUpgradeToSlow. Below that threshold the call does nothing and the panel stays
    /// open.
    /// </summary>
    public void ChangeUpgradeStateToC()
    {
        if (PlayerPrefs.GetInt("Hiscore") >= requirementToUpgradeToSlow)
        {
            WriteSaveString(false, "c", selectedIndexToChangeState, "mapUpgradesSpeed");
            if (gameOverScreen.activeInHierarchy)
            {
                UpdateMap(true, true);
            }
            else
            {
                UpdateMap(false, true);
            }
            CloseChangeUpgradeScreen();
        }

    }

    /// <summary>
    /// Writes "d" behind requirementToUpgradeToSpeed, the same threshold that unlocks the speed
    /// object in UpdateChangeUpgradeScreen.
    /// </summary>
    public void ChangeUpgradeStateToD()
    {
        if (PlayerPrefs.GetInt("Hiscore") >= requirementToUpgradeToSpeed)
        {
            WriteSaveString(false, "d", selectedIndexToChangeState, "mapUpgradesSpeed");
            if (gameOverScreen.activeInHierarchy)
            {
                UpdateMap(true, true);
            }
            else
            {
                UpdateMap(false, true);
            }
            CloseChangeUpgradeScreen();
        }
    }

    /// <summary>
    /// Writes "e" behind requirementToUpgradeToSuperSlow; otherwise this follows the same steps as
    /// the other gated handlers.
    /// </summary>
    public void ChangeUpgradeStateToE()
    {
        if (PlayerPrefs.GetInt("Hiscore") >= requirementToUpgradeToSuperSlow)
        {
            WriteSaveString(false, "e", selectedIndexToChangeState, "mapUpgradesSpeed");
            if (gameOverScreen.activeInHierarchy)
            {
                UpdateMap(true, true);
            }
            else
            {
                UpdateMap(false, true);
            }
            CloseChangeUpgradeScreen();
        }

    }

    /// <summary>
    /// Writes "f" behind requirementToUpgradeToSuperSpeed; the panel closes only when the write
    /// happened.
    /// </summary>
    public void ChangeUpgradeStateToF()
    {
        if (PlayerPrefs.GetInt("Hiscore") >= requirementToUpgradeToSuperSpeed)
        {
            WriteSaveString(false, "f", selectedIndexToChangeState, "mapUpgradesSpeed");
            if (gameOverScreen.activeInHierarchy)
            {
                UpdateMap(true, true);
            }
            else
            {
                UpdateMap(false, true);
            }
            CloseChangeUpgradeScreen();
        }
    }

    /// <summary>
    /// Reads the character at position 1 of the "mapUpgradesMines" save string: 'a' picks the red
    /// flag and 'b' the green one. Any other letter leaves the sprite as it was, and a string
    /// shorter than two characters throws an index exception.
    /// </summary>
    public void UpdateGroundFlag()
    {
        if (PlayerPrefs.GetString("mapUpgradesMines")[1] == 'a')
        {
            groundFlag.sprite = redFlag;
        }
        if (PlayerPrefs.GetString("mapUpgradesMines")[1] == 'b')
        {
            groundFlag.sprite = greenFlag;
        }
    }

    /// <summary>
    /// THIS IS THE FUCKING FUNCTION WHERE THE MAP GETS THE VALUABLE NUMBERS AND STUFF.
    /// </summary>
    public void UpdateMap(bool gameEnded, bool updateOnlyUpgrades)
    {

        // Hiscore is read fresh on each call. gameEnded enables the last-run label and the reach
        // markers. updateOnlyUpgrades true skips the scroll update at the end.
        int hiscore = PlayerPrefs.GetInt("Hiscore");

        // Montako juttua lista aukaisee
        int hiscoreSection = hiscore / 100;
        
        // With a hiscore of 250, the division gives 2 and the increment gives 3. Sections count
        // from 1, and section n covers depths (n-1)*100 to n*100.
        hiscoreSection++;

        int lastScoreSection = lastScore / 100;

        // Same mapping for the lastScore field: 99 gives section 1 and 100 gives section 2.
        lastScoreSection++;

        // Set when the loop passes the last-score row, so a current-depth row further down does
        // not take over the scroll target.
        bool lastScoreSectionFound = false;

        // The store screen wins because its check comes last. An active game-over screen also
        // forces gameEnded to true, whatever the caller passed.
        GameObject listHolder = mapListHolder;
        if (gameOverScreen.activeInHierarchy)
        {
            listHolder = mapListHolder;
            gameEnded = true;
        }
        if (gameEnded)
        {
            listHolder = mapListHolder;
        }
        if (storeScreen.activeInHierarchy)
        {
            listHolder = upgradeMapListHolder;
        }

        // total sizeDelta y
        float totalHeight = 0.0f;
        
        // Sibling index of the row the map scrolls to. It stays 0, the top row, when the loop
        // meets neither the last-score row nor the current row.
        int scrollTargetIndex = 0;
        
        // moneenko jäljellä rauninneiden verran pitää lisätä
        int sectionsUntilLockLine = 6;

        // Rows are visited top-down, so lastScoreSectionFound and the lock-line countdown depend
        // on the rows before each one. Rows past the visible limit are skipped entirely and add
        // nothing to totalHeight.
        foreach (Transform transform in listHolder.transform)
        {
            // Child index
            int index = transform.GetSiblingIndex();
            // Näytölle ilmestyneet
            if (index <= hiscoreSection+6)
            {
                
                // The limit compares the raw sibling index, before header rows are subtracted.
                // With hiscoreSection 3, siblings 0 to 9 are shown.
                transform.gameObject.SetActive(true);

                #region Killalines
                // Row 0 is only shown and measured; all styling below needs an index of at least
                // 1.
                if (index > 0)
                {
                    // Counts down once per row. Hidden header rows add the step back further on,
                    // so only ordinary rows bring the lock line closer.
                    sectionsUntilLockLine--;
                    int previousIndex = index - 1;

                    if(previousIndex < 0)
                    {
                        previousIndex = 0;
                    }
                    // Clears the lock line (child 10) first, so only the branches below can show
                    // it on this pass.
                    transform.GetChild(0).GetChild(10).gameObject.SetActive(false);
                    // Every eleventh sibling is a layer header. The subtraction turns sibling
                    // numbers into section numbers by removing the headers above: sibling 11
                    // becomes 10 and sibling 22 becomes 20. This shifted index is used for the
                    // rest of the row, including the card region further down.
                    if (index % 11 == 0)
                    {
                        // Remove from sign number
                        index -= index / 11;
                        // Header rows are a fixed 200 high, with the water colour on the frame and
                        // the section colour inside.
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540f, 200f);
                        transform.GetChild(0).GetChild(2).gameObject.SetActive(true);

                        transform.GetChild(0).GetComponent<Image>().color = mapWaterColor;
                        transform.GetChild(0).GetChild(0).GetComponent<Image>().color = backgroundColors[index];
                        // The header's section number divided by 10 picks the layer name: sibling
                        // 11 (section 10) asks for layer 1, and sibling 22 (section 20) asks for
                        // layer 2.
                        transform.GetChild(0).GetChild(9).GetComponent<Text>().text = Translator.instance.GetLayerName(index/10);
                        transform.GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(false);
                        // The header is revealed once the best section reaches the header's
                        // section number; below that, its colours and name are replaced.
                        if (hiscoreSection >= index)
                        {
                            transform.GetChild(0).GetChild(8).gameObject.SetActive(true);
                        }
                        else
                        {
                            transform.GetChild(0).GetChild(8).gameObject.SetActive(false);
                            // whole sign gets hidden
                            transform.GetChild(0).GetComponent<Image>().color = hiddenBackgroundColor;
                            transform.GetChild(0).GetChild(0).GetComponent<Image>().color = hiddenBackgroundColor;
                            transform.GetChild(0).GetChild(9).GetComponent<Text>().text = "???";
                            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                            // Undoes this row's countdown step, so a hidden header does not count
                            // toward the lock line.
                            sectionsUntilLockLine++;
                            // This hidden header shows its lock line at height 45, lower than the
                            // 190 used on locked ordinary rows.
                            if (index % 5 == 0)
                            {
                                transform.GetChild(0).GetChild(10).gameObject.SetActive(true);
                                transform.GetChild(0).GetChild(10).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 45f);
                            }
                        }
                    }
                    else
                    {
                        // Clears the reach marker (child 7) before the reach check below may show
                        // it again.
                        transform.GetChild(0).GetChild(7).gameObject.SetActive(false);
                        // Remove from sign number
                        previousIndex -= index / 11;
                        // Remove from sign number
                        index -= index / 11;

                        transform.GetChild(0).GetChild(9).gameObject.SetActive(false);
                        // The outer frame takes the colour of the section above and the inner
                        // panel takes its own. For example, sibling 12 maps to section 11 with
                        // previous 10. A section number that is a multiple of 10, such as sibling
                        // 10, gets the water colour inside. backgroundColors must have an entry
                        // for every section number shown.
                        if (hiscoreSection >= index)
                        {
                            transform.GetChild(0).GetComponent<Image>().color = backgroundColors[previousIndex];
                            transform.GetChild(0).GetChild(0).GetComponent<Image>().color = backgroundColors[index];
                            if (index % 10 == 0)
                            {
                                transform.GetChild(0).GetChild(0).GetComponent<Image>().color = mapWaterColor;
                            }
                            // Switches on both upgrade cards (children 5 and 6) on reached rows.
                            transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
                            // Should activate 1 in speed section if currenty at that depth
                            if (index <= hiscoreSection && gameEnded)
                            {
                                // Letter 'a' in "mapReaches" at this section shows the reach
                                // marker and passes "b" for the same position to WriteSaveString.
                                // A later pass that reads any other letter keeps the marker
                                // hidden. The string must be longer than the section number.
                                if (PlayerPrefs.GetString("mapReaches")[index] == 'a')
                                {
                                    transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
                                    WriteSaveString(false, "b", index, "mapReaches");
                                }
                                else
                                {
                                    transform.GetChild(0).GetChild(7).gameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            transform.GetChild(0).GetComponent<Image>().color = hiddenBackgroundColor;
                            transform.GetChild(0).GetChild(0).GetComponent<Image>().color = hiddenBackgroundColor;
                        }
                        // Speed and depth visited ja section visible

                        if (hiscore / 100 >= index)
                        {
                        }
                        else
                        {
                            // The inner panel is greyed when hiscore/100 is below the section
                            // number, one step stricter than hiscoreSection. With a hiscore of
                            // 250, section 3 keeps its frame colour but gets a grey inside.
                            transform.GetChild(0).GetChild(0).GetComponent<Image>().color = hiddenBackgroundColor;
                        }

                        // Only after a run: the row holding lastScore shows the last-score label
                        // (child 4) with the score, hides child 2 and becomes the scroll target.
                        if (index == lastScoreSection && gameEnded)
                        {
                            scrollTargetIndex = transform.GetSiblingIndex();
                            lastScoreSectionFound = true;
                            transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(4).GetChild(4).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(4).GetChild(8).GetComponent<Text>().text = lastScore + "";
                            transform.GetChild(0).GetChild(4).GetChild(6).gameObject.SetActive(true);
                        }
                        else
                        {
                            // On every other row, and on every row when gameEnded is false, the
                            // label is hidden so one from an earlier call does not linger.
                            transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                        }
                        // Current end depth
                        if (index == hiscoreSection)
                        {
                            Debug.Log(index + " " + lastScoreSection + " " + lastScore + " " + hiscore);
                            // Vaihtoehto 2 joudutaan laittamaan osaksi hiscore labelia koska last depth on sama kun deepest
                            if ((index != lastScoreSection || lastScore >= hiscore || storeScreen.activeInHierarchy))
                            {
                                // This branch runs when the last run ended in another section,
                                // matched or beat the hiscore, or the store is open. It uses the
                                // separate hiscore label (child 1), makes the row 650 high and
                                // moves the cards to 200 and -190. Otherwise the last-score label
                                // also marks the hiscore and the row is 570 high.
                                transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                                
                                transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                                transform.GetChild(0).GetChild(1).GetChild(4).GetComponent<Text>().text = hiscore + "";
                                transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

                                transform.GetChild(0).GetChild(5).GetComponent<RectTransform>().localPosition = new Vector2(0, 200);
                                transform.GetChild(0).GetChild(6).GetComponent<RectTransform>().localPosition = new Vector2(0, -190);

                                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540f, 650f);
                                
                                // when upgrades are visible the offset is also calculated from that section
                                if (lastScoreSectionFound == false)
                                {
                                    // A last-score row found higher in the list keeps its place as
                                    // the scroll target.
                                    scrollTargetIndex = transform.GetSiblingIndex();
                                }
                            }
                            else
                            {
                                Debug.Log("Öö onks hiscore section sama ku last score?");
                                // The last run ended in the best section but below the hiscore.
                                // Child 0 of the last-score label is switched on and its child 6
                                // hidden, and the separate hiscore label stays off.
                                transform.GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(true);
                                transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                                transform.GetChild(0).GetChild(4).GetChild(6).gameObject.SetActive(false);
                                transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

                                transform.GetChild(0).GetChild(5).GetComponent<RectTransform>().localPosition = new Vector2(0, 160);
                                transform.GetChild(0).GetChild(6).GetComponent<RectTransform>().localPosition = new Vector2(0, -145);

                                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540f, 570f);
                            }
                            
                        }
                        // Lesees spaces
                        else
                        {
                            // Window a
                            transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                            
                            // Reached rows are 460 high and rows not yet reached are 300, both
                            // with card offsets of 110 and -90.
                            if(index < hiscoreSection)
                            {
                                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540f, 460f);
                            }
                            else
                            {
                                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540f, 300f);
                            }
                            
                            transform.GetChild(0).GetChild(5).GetComponent<RectTransform>().localPosition = new Vector2(0, 110);
                            transform.GetChild(0).GetChild(6).GetComponent<RectTransform>().localPosition = new Vector2(0, -90);
                        }
                        // Must follow the size set just above. A last-score row that is not the
                        // current row grows from 460 to 570 and moves its cards to fit the label.
                        if(index == lastScoreSection && gameEnded && lastScoreSectionFound && index != hiscoreSection)
                        {
                            
                            transform.GetChild(0).GetChild(5).GetComponent<RectTransform>().localPosition = new Vector2(0, 160);
                            transform.GetChild(0).GetChild(6).GetComponent<RectTransform>().localPosition = new Vector2(0, -145);
                            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(540f, 570f);
                            
                        }

                        // Lock section
                        if (index > hiscoreSection)
                        {
                            // Rows beyond the best section show the lock (child 3). When the
                            // countdown hits 0 on such a row, the lock line appears at 190 and the
                            // countdown restarts at 10. For example, with hiscoreSection 2 and no
                            // hidden headers, siblings 1 to 6 bring the count to 0, so sibling 6
                            // gets the line.
                            transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                            
                            if (sectionsUntilLockLine == 0)
                            {
                                sectionsUntilLockLine = 10;
                                transform.GetChild(0).GetChild(10).gameObject.SetActive(true);
                                transform.GetChild(0).GetChild(10).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 190f);
                            }
                        }
                        else
                        {
                            // Reached rows drop the lock. Child 2 comes back on every reached row
                            // except the current one, which set it above.
                            transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                            if (index != hiscoreSection)
                            {
                                transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                            }
                        }



                    }
                }
                #endregion

                // Runs again for index > 0, but now with the section number left by the region
                // above. The four save strings are therefore read at section positions, and each
                // must be longer than the largest section number shown.
                if (index > 0)
                {
                    // Letter to int id goes from left to right and id 1 is the map water so start from 2
                    // also first letter is dud
                    int mineUpgrade = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesMines")[index] + "");
                    int speedUpgrade = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesSpeed")[index] + "");
                    int hotUpgrade = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesHot")[index] + "");
                    int coldUpgrade = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesCold")[index] + "");

                    // Section number
                    int sectionNumber = index / 11;
                    #region Card
                    // cold
                    if (hiscore >= requirementToColdUpgrade)
                    {
                        // The cold card needs hiscore at requirementToColdUpgrade. At value 0 it
                        // shows the price index*50, for example 150 for section 3. The price is
                        // black while sectionNumber (index/11) is 0, which covers sections 1 to
                        // 10, and white after. At value 1 it shows child 7 instead, and other
                        // values leave both objects as they were.
                        transform.GetChild(0).GetChild(6).GetChild(5).GetChild(0).gameObject.SetActive(true);
                        transform.GetChild(0).GetChild(6).GetChild(5).GetChild(1).gameObject.SetActive(false);

                        if (coldUpgrade == 0)
                        {
                            transform.GetChild(0).GetChild(6).GetChild(7).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(6).GetChild(6).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(6).GetChild(6).GetChild(0).GetComponent<Text>().text = index * 50 + "";
                            // NORMAL
                            if (sectionNumber == 0)
                            {
                                transform.GetChild(0).GetChild(6).GetChild(6).GetChild(0).GetComponent<Text>().color =
                                    Color.black;
                            }
                            // SPREAD
                            else
                            {
                                transform.GetChild(0).GetChild(6).GetChild(6).GetChild(0).GetComponent<Text>().color =
                                    Color.white;
                            }
                        }
                        else if (coldUpgrade == 1)
                        {
                            transform.GetChild(0).GetChild(6).GetChild(7).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(6).GetChild(6).gameObject.SetActive(false);
                        }
                    }

                    else
                    {
                        // When locked, the lock icon replaces the open one and the price is
                        // hidden; child 7 is left untouched.
                        transform.GetChild(0).GetChild(6).GetChild(5).GetChild(0).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(6).GetChild(5).GetChild(1).gameObject.SetActive(true);
                        transform.GetChild(0).GetChild(6).GetChild(6).gameObject.SetActive(false);
                    }

                    // heat
                    if (hiscore >= requirementToHotUpgrade)
                    {
                        // The heat card follows the cold pattern, using requirementToHotUpgrade
                        // and the price index*2, which is 6 for section 3.
                        transform.GetChild(0).GetChild(6).GetChild(2).GetChild(0).gameObject.SetActive(true);
                        transform.GetChild(0).GetChild(6).GetChild(2).GetChild(1).gameObject.SetActive(false);
                        if (hotUpgrade == 0)
                        {
                            transform.GetChild(0).GetChild(6).GetChild(4).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(6).GetChild(3).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(6).GetChild(3).GetChild(0).GetComponent<Text>().text = index * 2 + "";
                            // NORMAL
                            if (sectionNumber == 0)
                            {
                                transform.GetChild(0).GetChild(6).GetChild(3).GetChild(0).GetComponent<Text>().color =
                                    Color.black;
                            }
                            // SPREAD
                            else
                            {
                                transform.GetChild(0).GetChild(6).GetChild(3).GetChild(0).GetComponent<Text>().color =
                                    Color.white;
                            }
                        }
                        else if (hotUpgrade == 1)
                        {
                            transform.GetChild(0).GetChild(6).GetChild(4).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(6).GetChild(3).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        transform.GetChild(0).GetChild(6).GetChild(2).GetChild(0).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(6).GetChild(2).GetChild(1).gameObject.SetActive(true);
                        transform.GetChild(0).GetChild(6).GetChild(3).gameObject.SetActive(false);
                    }

                    // Mine

                    if (mineUpgrade == 0)
                    {
                        // The mine card has no hiscore gate and shows the price index*10, which is
                        // 30 for section 3.
                        transform.GetChild(0).GetChild(5).GetChild(7).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(6).gameObject.SetActive(true);
                        transform.GetChild(0).GetChild(5).GetChild(6).GetChild(0).GetComponent<Text>().text = index * 10 + "";
                        // NORMAL
                        if (sectionNumber == 0)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(6).GetChild(0).GetComponent<Text>().color = Color.black;
                        }
                        // SPREAD
                        else
                        {
                            transform.GetChild(0).GetChild(5).GetChild(6).GetChild(0).GetComponent<Text>().color = Color.white;
                        }
                    }
                    else if (mineUpgrade == 1)
                    {
                        transform.GetChild(0).GetChild(5).GetChild(7).gameObject.SetActive(true);
                        transform.GetChild(0).GetChild(5).GetChild(6).gameObject.SetActive(false);
                    }

                    // Speed

                    if (hiscore >= requirementToSpeedUpgrade)
                    {
                        // The speed card needs requirementToSpeedUpgrade, and its lock (child 5 of
                        // the icon group) is cleared. At 0 the card shows the price index (3 for
                        // section 3) together with child 5. Any value above 0 shows child 4
                        // instead.
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(5).gameObject.SetActive(false);
                        if (speedUpgrade == 0)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(3).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(4).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(5).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(3).GetChild(0).GetComponent<Text>().text = index + "";
                            // NORMAL
                            if (sectionNumber == 0)
                            {
                                transform.GetChild(0).GetChild(5).GetChild(3).GetChild(0).GetComponent<Text>().color =
                                    Color.black;
                            }
                            // SPREAD
                            else
                            {
                                transform.GetChild(0).GetChild(5).GetChild(3).GetChild(0).GetComponent<Text>().color =
                                    Color.white;
                            }
                        }
                        else if (speedUpgrade > 0)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(4).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(3).gameObject.SetActive(false);
                        }

                        // mb useless actually
                        if (speedUpgrade == 0)
                        {
                            // The icon group holds five level icons. Levels 0 and 2 both light
                            // icon 1, level 1 lights icon 0, and levels 3 to 5 light icons 2 to 4.
                            // Level 0 leaves icons 3 and 4 as they were.
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(false);
                        }

                        if (speedUpgrade == 1)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(3).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(4).gameObject.SetActive(false);
                        }

                        if (speedUpgrade == 2)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(3).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(4).gameObject.SetActive(false);
                        }

                        if (speedUpgrade == 3) {
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(3).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(4).gameObject.SetActive(false);
                        }

                        if(speedUpgrade == 4)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(3).gameObject.SetActive(true);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(4).gameObject.SetActive(false);
                        }

                        if(speedUpgrade == 5)
                        {
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(3).gameObject.SetActive(false);
                            transform.GetChild(0).GetChild(5).GetChild(2).GetChild(4).gameObject.SetActive(true);
                        }
                        
                        
                    }
                    else
                    {
                        // On a locked speed card, the price and all five level icons are hidden
                        // and the lock is shown.
                        transform.GetChild(0).GetChild(5).GetChild(3).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(0).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(1).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(2).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(3).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(4).gameObject.SetActive(false);
                        transform.GetChild(0).GetChild(5).GetChild(2).GetChild(5).gameObject.SetActive(true);
                    }

                    #endregion
                }

                // Read after this row's size was set, so the sum follows the laid-out rows. For
                // example, a 200 header, three 460 rows and a 650 current row give 2230.
                totalHeight += transform.GetComponent<RectTransform>().sizeDelta.y;
            }
            
            
            
            
        }

        // The second pass adds up the heights of active rows whose sibling index is below
        // scrollTargetIndex.
        float offset = 0.0f;
        // Get current end depth offset
        foreach (Transform transform in listHolder.transform)
        {
            if (transform.gameObject.activeSelf)
            {
                if(transform.GetSiblingIndex() < scrollTargetIndex)
                {
                    offset += transform.GetComponent<RectTransform>().sizeDelta.y;
                }
            }
        }

        // Skipped when only upgrades changed, so the view stays where it was. An offset of 669 out
        // of a totalHeight of 2230 gives 0.3. Unity's ScrollRect treats 0 as the bottom and 1 as
        // the top.
        if(updateOnlyUpgrades == false)
        {
            // to match the offset for whole thing
            mapScrollRect.verticalNormalizedPosition = offset / totalHeight;
            // The same share measured from the other end, e.g. 1 - 0.3 = 0.7, is set after a delay.
            StartCoroutine(ScrollMapAfterDelay(1 - offset / totalHeight));
        }
        
    }

}
