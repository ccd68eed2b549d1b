/*
 * Holds the car CarManager assigns to this dealer place, and opens or closes its dialog when
 * DealerTrigger reports entry or exit.
 */
using UnityEngine;

public class DealerSpawnPlace : MonoBehaviour
{
	CarManagerUI ui;

	public CarState state { get; set; }

	void Awake ()
	{
		ui = FindObjectOfType<CarManagerUI> ();
	}

	public void OnEnter ()
	{
		ui.ShowDealerDialog ( state );
	}

	public void OnExit ()
	{
		ui.HideDealerDialog ();
	}
}
