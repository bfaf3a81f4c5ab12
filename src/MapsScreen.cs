/*
 * Runs the map selection screen. It pages through every configured map plus a random entry, shows
 * whether the shown map is locked, selected or coming soon, and saves the player's choice.
 * shownMapIndex ranges from -1, which stands for random, to the last index of Maps. Show records
 * the saved selection so that closing the screen can tell whether it changed. In that case the
 * scene is reset to the title state; otherwise only the state is switched.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapsScreen : MonoBehaviour
{
    public Button NextButton;
    public Button PrevButton;
    public Button CloseButton;
    public Button SelectButton;

    public Image Preview;

    public GameObject LockedGraphics;
    public GameObject SelectedGraphics;
    public GameObject ComingSoonGraphics;

    public RestrictionComponent Restriction;
    public RankComponent Levels;

    public Sprite RandomPreviewSprite;

    private int shownMapIndex;
    /// <summary>
    /// The selection saved when the screen opened, which OpenStartScreen compares against the
    /// current one.
    /// </summary>
    private int wasSelectedIndex;

    private void Start()
    {
        CloseButton.onClick.AddListener(OpenStartScreen);
        NextButton.onClick.AddListener(ShowNextMap);
        PrevButton.onClick.AddListener(ShowPrevMap);
        SelectButton.onClick.AddListener(SelectShownMap);
    }

    public void Show()
    {
        shownMapIndex = GameManager.Instance.SaveManager.GetSelectedMapIndex();
        wasSelectedIndex = shownMapIndex;

        Levels.SetCurrentRankProgress();

        UpdateShownMap();
    }

    private void ShowPrevMap()
    {
        ChangeShownMap(-1);
    }

    private void ShowNextMap()
    {
        ChangeShownMap(1);
    }

    private void ChangeShownMap(int diff)
    {
        shownMapIndex += diff;
        var allMapsNumber = GameManager.Instance.Map.Maps.Length;

        // Stepping past the last map wraps to the random entry, and stepping below -1 wraps to the
        // last map. UpdateShownMap hides Prev and Next at the two ends, though.
        if (shownMapIndex >= allMapsNumber)
        {
            shownMapIndex = -1;
        }
        if (shownMapIndex < -1)
        {
            shownMapIndex = allMapsNumber - 1;
        }

        UpdateShownMap();
    }

    private void UpdateShownMap()
    {
        bool isSelected = GameManager.Instance.SaveManager.GetSelectedMapIndex() == shownMapIndex;
        // For the random entry, the screen counts as locked while fewer than two maps are
        // available. A concrete map recomputes this from its own rank requirement below.
        bool isLocked = GameManager.Instance.Map.GetAvailableMaps().Count < 2;
        var isRandom = shownMapIndex == -1;

        // For the random entry, the restriction panel describes the next map to unlock.
        var config = GameManager.Instance.Map.GetNextUnlock();
        if (!isRandom)
        {
            config = GameManager.Instance.Map.Maps[shownMapIndex];

            isLocked = config.RankRequired > GameManager.Instance.SaveManager.GetRank();

            Preview.sprite = config.PreviewSprite;
        } else
        {
            Preview.sprite = RandomPreviewSprite;
        }

        Preview.color = isLocked ? Color.gray : Color.white;

        Restriction.gameObject.SetActive(isLocked);

        if (isLocked)
        {
            Restriction.SetUp(config);
        }

        // The random entry always counts as implemented. A concrete map counts only if it has a
        // prefab, and otherwise it is shown as coming soon once it is unlocked.
        var isImplemented = isRandom || config.MapPrefab != null;

        // The select button appears only for a map that is unlocked, not already selected and
        // implemented.
        SelectButton.gameObject.SetActive(!isLocked && !isSelected && isImplemented);

        LockedGraphics.gameObject.SetActive(isLocked);
        SelectedGraphics.gameObject.SetActive(isSelected);
        ComingSoonGraphics.gameObject.SetActive(!isLocked && !isImplemented);


        PrevButton.gameObject.SetActive(shownMapIndex > -1);
        NextButton.gameObject.SetActive(shownMapIndex < GameManager.Instance.Map.Maps.Length - 1);
    }

    private void SelectShownMap()
    {
        // This saves right away. The screen then redraws so that the selected graphics replace the
        // select button.
        GameManager.Instance.SaveManager.SetSelectedMapIndex(shownMapIndex);

        UpdateShownMap();
    }

    private void OpenStartScreen()
    {
        // A changed selection resets the scene. An unchanged one only switches the game state back
        // to the title.
        if (wasSelectedIndex != GameManager.Instance.SaveManager.GetSelectedMapIndex())
        {
            GameManager.Instance.ResetScene(GameManager.GameState.Title);
        } else
        {
            GameManager.Instance.SetState(GameManager.GameState.Title);

        }
    }
}
