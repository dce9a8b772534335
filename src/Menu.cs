/*
 * Runs a main menu. ExitPress and NoPress swap between the quit-confirmation canvas and the start
 * and exit buttons, StartGame loads build-index scene 1, and ExitGame quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	public Canvas quitMenu;
	public Button startGameText;
	public Button exitText;

	void Start () {
		quitMenu = quitMenu.GetComponent<Canvas> ();
		startGameText = startGameText.GetComponent<Button> ();
		exitText = exitText.GetComponent<Button> ();
		// The confirmation canvas stays hidden until ExitPress shows it.
		quitMenu.enabled = false;
	}

	public void ExitPress() {
		quitMenu.enabled = true;
		startGameText.enabled = false;
		exitText.enabled = false;
	}

	public void NoPress() {
		quitMenu.enabled = false;
		startGameText.enabled = true;
		exitText.enabled = true;
	}

	public void StartGame () {
		SceneManager.LoadScene (1);
	}

	public void ExitGame() {
		Application.Quit ();
	}
}
