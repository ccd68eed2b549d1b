/*
 * Gives access to the required Button, looked up on every read.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TutorialButton : MonoBehaviour {

	public Button button { get { return GetComponent<Button> (); } }
}
