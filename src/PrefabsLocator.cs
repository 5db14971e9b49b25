/*
 * Scene singleton that hands out prefab instances. Coins and bubbles are new copies on each call.
 * The tutorial controller is created once under the canvas and then reused.
 */
using UnityEngine;

public class PrefabsLocator : MonoBehaviour
{
    public static PrefabsLocator Instance { get; private set; }
    [SerializeField] private GameObject sessionCoinPrefab;
    [SerializeField] private GameObject sessionBubblePrefab;
    [SerializeField, Space(20)] private GameObject tutorialControllerPrefab;
    [SerializeField] private RectTransform canvas;

    private TutorialController tutorialController;

    private void Awake()
    {
        // A second instance throws on Awake.
        if (Instance != null)
        {
            throw new System.Exception();
        }

        Instance = this;
    }

    public CoinBehaviour GetNewCoin()
    {
        return Instantiate(sessionCoinPrefab).GetComponent<CoinBehaviour>();
    }

    public BubbleBehaviour GetNewBubble()
    {
        return Instantiate(sessionBubblePrefab).GetComponent<BubbleBehaviour>();

    }

    public TutorialController GetTutorialController()
    {
        // Unity's null check is also true for a destroyed object, so a destroyed controller is
        // recreated here.
        if (tutorialController == null)
        {
            tutorialController = Instantiate(tutorialControllerPrefab, canvas).GetComponent<TutorialController>();
        }

        return tutorialController;
    }
}
