/*
 * Fills the children that already exist under a ScrollRect's content with game links on Awake.
 * Child i shows the icon of links[i] and opens that link's URL when clicked, and children past the
 * link count are deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class MoreGamesScrollRect : MonoBehaviour
{
    [System.Serializable]
    public class GameLink
    {
        public Sprite icon;
        public string url;
    }

    public GameLink[] links = new GameLink[0];

    private void Awake()
    {
        ScrollRect rect = GetComponent<ScrollRect>();

        for (int i = 0; i < rect.content.childCount; i++)
        {
            rect.content.GetChild(i).gameObject.SetActive(i < links.Length);

            if (i < links.Length)
            {
                GameLink link = links[i];

                // Children without a Button stay active but get no icon or click handler.
                Button button = rect.content.GetChild(i).GetComponent<Button>();

                if (button)
                {
                    button.image.sprite = link.icon;

                    // The lambda captures the link local declared in this iteration, so each
                    // button opens its own URL.
                    button.onClick.AddListener( () => 
                    {
                        Application.OpenURL(link.url);
                    });
                }
            }
        }
    }
}
