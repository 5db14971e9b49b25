/*
 * Fills container with randomly placed sprites in three depth layers, then clones the filled
 * container under each parent background, so every tile shows the same layout. Generate runs once
 * from Start. Calling it again adds more sprites to the same container before cloning.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarsGeneration : MonoBehaviour {

	public List<GameObject> ParentBackgrounds;

    public GameObject container;
    public List<GameObject> StarsPrefs;
    [SerializeField]
    private List<Sprite> CloudsSprites_front;
    
	public int count;

	const float Height = 192f;
	const float Width = 54f;
	const float Depth = 40f;


  [Space(20)]
  [SerializeField]
  private Sprite[] frontCoralsSprites;
  [SerializeField]
  private Sprite[] backCoralsSprites;

  	void Start () {
		Generate ();
	}

	public void Generate () {
		System.Action<Sprite[], int, float, float> generate = (Sprite[] sprites, int countToSpawn, float zPos, float scaleFactor) => {
			for (int i = 0; i < countToSpawn; i++) {
				int starNum = Mathf.FloorToInt(Random.value * sprites.Length);
				SpriteRenderer spriteRenderer = new GameObject().AddComponent<SpriteRenderer>();
        // Sorting order −50 keeps every generated sprite behind renderers with a higher order in
        // the same sorting layer.
        spriteRenderer.sortingOrder = -50;
				spriteRenderer.sprite = sprites[starNum];
				GameObject star = spriteRenderer.gameObject;
        star.transform.SetParent (container.transform);
				// Spreads x over −27 to 27 and y over −96 to 96, a Width × Height area centred on
				// container.
				float posX = (Random.value * Width) - Width / 2; 
				float posY = (Random.value * Height) - Height / 2;
				float posZ = zPos; 
				star.transform.localScale = star.transform.localScale * scaleFactor;
				star.transform.localPosition = new Vector3 (posX, posY, posZ);
			}
		};

		// With count = 100, the layers get 47 sprites at z 8 scaled ×3, 31 at z 5.5 scaled ×2.15
		// and 21 at z 3 scaled ×1.3.
		generate (backCoralsSprites, Mathf.FloorToInt(count*0.474f), 8f, 3f);
		generate (frontCoralsSprites, Mathf.FloorToInt(count*0.315f), 5.5f, 2.15f);
		generate (backCoralsSprites, Mathf.FloorToInt(count*0.210f), 3f, 1.3f);

		ParentBackgrounds.ForEach ((GameObject back) => {
			GameObject newContainer = Instantiate(container);
			newContainer.transform.parent = back.transform;
			// Keeps the clone's own z but zeroes x and y, so each copy sits at its parent
			// background's origin.
			newContainer.transform.localPosition = new Vector3(0,0,newContainer.transform.localPosition.z);
		});
	}
	
	void Update () {
	}
}
