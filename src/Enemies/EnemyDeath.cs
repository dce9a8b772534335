/*
 * Handles one enemy's death. GotKilled marks it dead, adds its score, and lowers both the parent
 * group's alive count and the GameController's enemy count, once per enemy. Once the enemy is
 * dead, Update swaps in the death sprite and drops it 3 units per second. The child whose kill
 * brings the group count to zero spawns a power-up and earns a bonus of five times its score
 * value.
 */
using UnityEngine;

public class EnemyDeath : MonoBehaviour 
{
    bool isDead;

    bool decrementOneTime;

    public GameObject powerUp;

    GameObject powerUpInstance;

    public Sprite DeathSprite;

	public int scoreValue;

	GameController gameController;

    // Use this for initialization
    void Start () 
    {

        isDead = false;
        decrementOneTime = false;
        powerUpInstance = null;

		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		if (gameControllerObject != null)
		{
			gameController = gameControllerObject.GetComponent <GameController>();
		}

    }
	
	// Update is called once per frame
	void Update () 
    {
        if(isDead)
        {
			GetComponentInChildren<SpriteRenderer>().sprite = DeathSprite;
			GetComponent<Transform>().position -= new Vector3(0, 3 * Time.deltaTime, 0);
        }
	}

	public void GotKilled()
    {
        isDead = true;

		// The score is added on every call, even though the counts drop only on the first.
		gameController.AddScore (scoreValue);

		if (tag == "Enemy A") {

			if (!decrementOneTime) {
				GetComponentInParent<EnemyA> ().DecrementEnemyAlive ();
				gameController.DecrementEnemyCount ();
				decrementOneTime = true;
			}

			// With scoreValue 100, the last of the five kills gives 100 plus a 500 bonus.
			// powerUpInstance keeps repeat calls on this enemy from spawning a second power-up.
			if (GetComponentInParent<EnemyA> ().GetWaveEnemyAlive () == 0 && powerUpInstance == null) {
				powerUpInstance = Instantiate (powerUp, transform.position, transform.rotation);
				gameController.AddScore (scoreValue * 5);
			}

		} else if (tag == "Enemy B") {

			if (!decrementOneTime) {
				GetComponentInParent<EnemyB> ().DecrementEnemyAlive ();
				gameController.DecrementEnemyCount ();
				decrementOneTime = true;
			}

			if (GetComponentInParent<EnemyB> ().GetWaveEnemyAlive () == 0 && powerUpInstance == null) {
				powerUpInstance = Instantiate (powerUp, transform.position, transform.rotation);
				gameController.AddScore (scoreValue * 5);
			}
		}

	}
}
