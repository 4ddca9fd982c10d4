/*
 * Scrolls a story panel page by page and then loads the next scene. Continue sets a target height
 * from next_page_array, and Update eases MainPanel toward it. Skip jumps straight to the loading
 * screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryBoardController : MonoBehaviour
{
    public RectTransform MainPanel;
    public Button SkipBtn;
    public Button ContinueBtn;

    private bool next = false;

    public float[] next_page_array = {0.0f, 688.23f, 1417.44f, 2064.7f };

    int next_page_array_count = 0;

    private Vector2 endPos = Vector2.zero;

    // Use this for initialization
    void Start ()
    {
	}

    // Update is called once per frame
    void Update ()
    {
        if (next)
        {
            // The panel only moves upward. Lerp closes a fraction of the gap each frame, with a
            // factor of deltaTime * 4.
            if(MainPanel.anchoredPosition.y < endPos.y)
            {
                MainPanel.anchoredPosition = Vector2.Lerp(MainPanel.anchoredPosition, endPos, Time.deltaTime * 4.0f);
            }
        }
    }

    public void NextPage()
    {
        
    }

    public void Skip()
    {
        SkipBtn.interactable = false;

        // Play sound
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.BUTTONCLICKSOUND);

        LoadNextLevel();
    }

    public void LoadNextLevel()
    {
        SingeltonBase<GameManager>.Instance.LoadLoadingScreen(2);
    }

    public void Continue()
    {
        // The count starts at 0, which is the first page. The first click targets 688.23, and the
        // fourth click reaches the array length, which disables the button and loads the level.
        next_page_array_count++;

        if (next_page_array_count >= next_page_array.Length)
        {
            ContinueBtn.interactable = false;
            LoadNextLevel();
        }
        else
        {
            endPos = new Vector2(MainPanel.anchoredPosition.x, next_page_array[next_page_array_count]);
            next = true;
        }
           
        // The click sound plays on both branches, after the level load has been requested.
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.BUTTONCLICKSOUND);
    }
}
