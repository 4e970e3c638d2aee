/*
 * Spawns bursts of Shape particles when Bubble or BadBubble raise createParticle, and answers
 * Shape's border check so that particles leaving the camera view are destroyed. Handlers are
 * attached in OnEnable and removed in OnDisable, so only an enabled manager responds. Spawned
 * shapes become children of this object.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {

	public Shape shapePrefab;
	public Sprite sprite;
	[SerializeField]
	private int childCount;

	private float leftBorder;
	private float rightBorder;
	private float topBorder;
	private float bottomBorder;

	public int totalShapes	= 10;
	public int maxChildren	= 100;

	void OnEnable() {
		Shape.checkBorder += WithinScreen;
		Bubble.createParticle += CreateParticle;
		BadBubble.createParticle += CreateParticle;
	}

	void OnDisable() {
		Shape.checkBorder -= WithinScreen;
		Bubble.createParticle -= CreateParticle;
		BadBubble.createParticle -= CreateParticle;
	}

	void Awake() {
		SetupBoarder ();
	}

	void InstantiateShapes(Vector2 pos) {
		childCount = transform.childCount;
		// Integer Random.Range excludes its upper bound, so the default 10 gives 5 to 9 shapes.
		int nShapes = Random.Range (totalShapes / 2, totalShapes);
		// Above 100 children a burst shrinks to 2 shapes, which limits the particle count.
		if (transform.childCount > maxChildren)
			nShapes = 2;
		for (int i = 0; i < nShapes; i++) {
			Shape shape = Instantiate (shapePrefab);
			shape.transform.SetParent(transform, false);
			shape.SetSprite (sprite);
			shape.SetPosition (pos);
		}
	}

	bool WithinScreen(Vector3 pos) {
		SetupBoarder ();

		float x = pos.x;
		float y = pos.y;

		if (x < leftBorder || x > rightBorder)
			return false;
		if (y < bottomBorder || y > topBorder)
			return false;
		return true;
	}

	void CreateParticle(Vector2 pos) {
		InstantiateShapes (pos);
	}

	void SetupBoarder() {
		// This is the depth from the camera to this object, so viewport corners map onto the plane
		// the particles move in. Each border is then widened by delta.
		float gameZ = (transform.position - Camera.main.transform.position).z;
		float delta = 0.1f;
		leftBorder      = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, gameZ)).x - delta;
		rightBorder     = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, gameZ)).x + delta;
		topBorder       = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, gameZ)).y + delta;
		bottomBorder    = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, gameZ)).y - delta;
	}
}
