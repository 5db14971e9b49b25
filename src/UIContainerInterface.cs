/*
 * Wraps the CanvasGroup on this object so that callers can fade a container and switch its input
 * on or off. Awake throws if the group cannot be found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIContainerInterface: MonoBehaviour
{
    private CanvasGroup cg;

    public Text[] textElements;
    public Image[] imageElements;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
        if (cg == null)
        {
            throw new System.Exception();
        }
    }

    void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void setActiveAllButtons(bool flag)
    {
        // This controls only whether the container receives clicks. The visible alpha does not
        // change.
        cg.blocksRaycasts = flag;
    }

    public void setOpacity(float value)
    {
        cg.alpha = value;
    }

}
