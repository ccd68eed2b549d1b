/*
 * Keeps the tuning of one car and applies it to the car's physics and looks. Initialize resolves
 * the car's TuningConfig from carId and caches wheels, colliders, renderers and doors. Load then
 * reads the saved TuningState from PlayerPrefs, or saves defaults, and applies it. Each Set method
 * clamps its input, writes it into currentState and changes the car; Save persists currentState
 * and Revert restores the last saved copy.
 */
using System.IO;
using UnityEngine;

public class TuningController : TuningBehaviour
{
	/// <summary>
	/// Selects both the config entry in CarSettings and the PlayerPrefs key.
	/// </summary>
	public string carId;
	CarState carState;
	CarNumber carNumber;
	RCC_WheelCollider[] wheelColliders;
	RCC_CarControllerV3 carController;
	CarWheel[] wheels = new CarWheel[0];
	CarChasisRenderer[] chasisRenderers = new CarChasisRenderer[0];
	CarToneRenderer[] toneRenderers = new CarToneRenderer[0];
	CarDoorHolder[] carDoors = new CarDoorHolder[0];

	/// <summary>
	/// savedState mirrors what is stored; currentState holds edits not yet saved.
	/// </summary>
	public TuningState savedState { get; private set; }
	public TuningState currentState { get; private set; }

	/// <summary>
	/// Null when carId matches no car; the Set methods and ApplyState dereference it.
	/// </summary>
	public TuningConfig config { get { return carState != null ? carState.tuning : null; } }

	string PrefsTag { get { return carId.GetHashCode ().ToString (); } }

	/// <summary>
	/// Mean of the four tear levels: brakes 2, engine 1, nitro 0 and suspension 1 give 1.0.
	/// </summary>
	public float CarTear { get { return (currentState.BrakesTear + currentState.EngineTear + currentState.NitroTear + currentState.SuspensionTear) / 4f; } }

	void Awake ()
	{
		Initialize ();
	}

	void OnEnable ()
	{

	}

	public void Load ()
	{
		// A car with no stored tuning gets defaults, saved at once so the key exists next time.
		if ( !PlayerPrefs.HasKey ( PrefsTag ) )
		{
			savedState = new TuningState ();
			currentState = new TuningState ();

			Save ();
		}
		else
		{
			savedState = GetTuningState ( carId );
			// Cloned so edits to currentState don't alter savedState.
			currentState = savedState.Clone ();
		}

		ApplyCurrentState ();
	}

	public void Save ()
	{
		PlayerPrefs.SetString ( PrefsTag, currentState.Serialize () );
		// A fresh clone keeps later edits from changing the saved copy.
		savedState = currentState.Clone ();
	}

	public void Revert ()
	{
		currentState = savedState.Clone ();

		ApplyCurrentState ();
	}

	public void ApplyCurrentState ()
	{
		ApplyState ( currentState );
	}

	#region Tuning

	public override void SetChasisColor ( int colorIndex )
	{
		// Indices are clamped to the list: 7 with five colors becomes 4, and negatives become 0.
		currentState.ChasisColor = Mathf.Clamp ( colorIndex, 0, config.chasisColors.Count - 1 );
		ChasisColorConfig colorConfig = config.chasisColors[currentState.ChasisColor];
		var material = MaterialPainter.ApplyColor ( colorConfig.material, colorConfig.color, true );

		foreach (var renderer in chasisRenderers)
			MaterialPainter.ApplyMaterial ( material, renderer.materialIndex, renderer.Renderer );
	}

	public override void SetWheel ( int wheelIndex )
	{
		// Each wheel mount cached by Initialize gets its own instance of the prefab, offset,
		// rotated and scaled from the config.
		currentState.Wheel = Mathf.Clamp ( wheelIndex, 0, config.wheelConfigs.Count - 1 );
		PrefabConfig wheelConfig = config.wheelConfigs[currentState.Wheel];
		foreach (var wheel in wheels)
		{
			// Removes the previous wheel model before the new prefab is placed on the same mount.
			foreach (Transform child in wheel.transform)
				Destroy ( child.gameObject );

			var go = Instantiate<GameObject> ( wheelConfig.prefab, wheel.transform );
			go.transform.localPosition = Vector3.zero + wheelConfig.positionOffset;
			go.transform.localRotation = Quaternion.Euler ( wheelConfig.rotationOffset );
			go.transform.localScale = Vector3.one * wheelConfig.scale;

			ApplyWheelColor ( go.GetComponentInChildren<CarWheelRenderer> ( true ) );
		}

		if (config.wheelColor)
			SetWheelColor ( currentState.WheelColor );
	}

	public override void SetWheelColor ( int wheelColor )
	{
		currentState.WheelColor = Mathf.Clamp ( wheelColor, 0, config.wheelColors.Count - 1 );
		foreach (var wheel in wheels)
		{
			var renderer = wheel.GetComponentInChildren<CarWheelRenderer> ( true );
			ApplyWheelColor ( renderer );
		}
	}

	public void SetClirrens ( float clirrens )
	{
		SetFrontClirrens ( clirrens );
		SetRearClirrens ( clirrens );
	}

	public override void SetFrontClirrens ( float clirrens )
	{
		// Clearance is stored as 0..1 and mapped to suspension distance: min 0.1, max 0.3 and 0.5
		// give 0.2.
		currentState.ClirrensFront = Mathf.Clamp01 ( clirrens );

		carController.FrontLeftWheelCollider.wheelCollider.suspensionDistance = Mathf.Lerp ( config.clirrensConfig.min, config.clirrensConfig.max, Mathf.Clamp01 ( clirrens ) );
		carController.FrontRightWheelCollider.wheelCollider.suspensionDistance = Mathf.Lerp ( config.clirrensConfig.min, config.clirrensConfig.max, Mathf.Clamp01 ( clirrens ) );
	}

	public override void SetRearClirrens ( float clirrens )
	{
		currentState.ClirrensRear = Mathf.Clamp01 ( clirrens );

		carController.RearLeftWheelCollider.wheelCollider.suspensionDistance = Mathf.Lerp ( config.clirrensConfig.min, config.clirrensConfig.max, Mathf.Clamp01 ( clirrens ) );
		carController.RearRightWheelCollider.wheelCollider.suspensionDistance = Mathf.Lerp ( config.clirrensConfig.min, config.clirrensConfig.max, Mathf.Clamp01 ( clirrens ) );
	}

	public override void SetGlassTint ( float tint )
	{
		currentState.GlassTint = Mathf.Clamp01 ( tint );

		var material = config.glassTintConfig.material;
		var color = material.color;
		// Tint sets only the alpha: min 0.2, max 0.8 and tint 0.5 give 0.5.
		color.a = Mathf.Lerp ( config.glassTintConfig.min, config.glassTintConfig.max, currentState.GlassTint );
		material = MaterialPainter.ApplyColor ( material, color, true );

		foreach (var renderer in toneRenderers)
			MaterialPainter.ApplyMaterial ( material, renderer.materialIndex, renderer.Renderer );
	}

	public override void SetEngine ( int engine )
	{
		// The tear level doubles as the index into engineConfigs.
		currentState.EngineTear = Mathf.Clamp ( engine, 0, config.engineConfigs.Count - 1 );
		EngineConfig engineConfig = config.engineConfigs[currentState.EngineTear];
		carController.engineTorque = engineConfig.power;
		carController.maxspeed = engineConfig.maxSpeed;
		carController.TorqueCurve ();
	}

	public override void SetBrakes ( int brakes )
	{
		currentState.BrakesTear = Mathf.Clamp ( brakes, 0, config.brakesConfigs.Count - 1 );
		BrakesConfig brakesConfig = config.brakesConfigs[currentState.BrakesTear];
		carController.brakeTorque = brakesConfig.power;
	}

	public override void SetSuspension ( int suspension )
	{
		currentState.SuspensionTear = Mathf.Clamp ( suspension, 0, config.suspensionConfigs.Count - 1 );
		SuspensionConfig suspensionConfig = config.suspensionConfigs[currentState.SuspensionTear];
		// JointSpring is a struct, so the copies are edited and then assigned back below; editing
		// them alone would leave the colliders unchanged.
		JointSpring jsFL = carController.FrontLeftWheelCollider.wheelCollider.suspensionSpring;
		JointSpring jsFR = carController.FrontRightWheelCollider.wheelCollider.suspensionSpring;
		JointSpring jsRL = carController.RearLeftWheelCollider.wheelCollider.suspensionSpring;
		JointSpring jsRR = carController.RearRightWheelCollider.wheelCollider.suspensionSpring;

		jsFL.damper = jsFR.damper = jsRL.damper = jsRR.damper = suspensionConfig.damping;
		jsFL.spring = jsFR.spring = jsRL.spring = jsRR.spring = suspensionConfig.spring;

		// Anti-roll values come from the same suspension entry.
		carController.antiRollFrontHorizontal = suspensionConfig.front;
		carController.antiRollRearHorizontal = suspensionConfig.rear;
		carController.antiRollVertical = suspensionConfig.forward;

		carController.FrontLeftWheelCollider.wheelCollider.suspensionSpring = jsFL;
		carController.FrontRightWheelCollider.wheelCollider.suspensionSpring = jsFR;
		carController.RearLeftWheelCollider.wheelCollider.suspensionSpring = jsRL;
		carController.RearRightWheelCollider.wheelCollider.suspensionSpring = jsRR;
	}

	public override void SetCarNumber ( string number )
	{
		currentState.Number = number;

		// The number is stored even when the car has no CarNumber child.
		if (carNumber)
			carNumber.UpdateNumber ( currentState.Number );
	}

	public override void SetWheelCamber ( float camber )
	{
		currentState.WheelCamber = Mathf.Clamp01 ( camber );
		foreach (var collider in wheelColliders)
			collider.camber = Mathf.Lerp ( config.wheelCamberConfig.min, config.wheelCamberConfig.max, camber );
	}

	public override void SetSpoiler ( int index )
	{

	}

	public override void SetHood ( int index )
	{

	}

	public override void SetDoors ( int doors )
	{
		// Doors are clamped like the other indices; the move and rotate flags come straight from
		// the config.
		currentState.Door = Mathf.Clamp ( doors, 0, config.doorConfigs.Count - 1 );
		var doorConfig = config.doorConfigs[currentState.Door];
		foreach (var door in carDoors)
		{
			var interactiveDoor = door.door;
			interactiveDoor.moveOnInteract = doorConfig.move;
			interactiveDoor.rotateOnInteract = doorConfig.rotate;

			switch (door.type)
			{
				case CarPartType.DOOR_FL:
				case CarPartType.DOOR_RL:
					// Left doors use the offsets as given; targets are relative to the door's
					// current local pose.
					interactiveDoor.targetLocalPosition = interactiveDoor.transform.localPosition + doorConfig.position;
					interactiveDoor.targetLocalRotation = interactiveDoor.transform.localRotation.eulerAngles + doorConfig.rotation;
					break;
				case CarPartType.DOOR_FR:
				case CarPartType.DOOR_RR:
					// Right doors mirror across the local X axis: position (0.1, 0, 0.2) becomes
					// (-0.1, 0, 0.2), and rotation Y and Z are negated.
					interactiveDoor.targetLocalPosition = interactiveDoor.transform.localPosition + new Vector3 ( -doorConfig.position.x, doorConfig.position.y, doorConfig.position.z );
					interactiveDoor.targetLocalRotation = interactiveDoor.transform.localRotation.eulerAngles + new Vector3 ( doorConfig.rotation.x, -doorConfig.rotation.y, -doorConfig.rotation.z );
					break;
			}
		}
	}

	/// <summary>
	/// Applies only the options enabled in config. The setters write into currentState, so applying
	/// another state overwrites those fields of currentState. Wheels go before wheel color because
	/// the color is put on renderers of the spawned wheel models.
	/// </summary>
	public void ApplyState ( TuningState state )
	{
		if (config.chasisColor)
			SetChasisColor ( state.ChasisColor );

		if (config.wheels)
			SetWheel ( state.Wheel );

		if (config.wheelColor)
			SetWheelColor ( state.WheelColor );

		if (config.clirrens)
		{
			SetFrontClirrens ( state.ClirrensFront );
			SetRearClirrens ( state.ClirrensRear );
		}

		if (config.glassTint)
			SetGlassTint ( state.GlassTint );

		if (config.engine)
			SetEngine ( state.EngineTear );

		if (config.suspension)
			SetSuspension ( state.SuspensionTear );

		if (config.brakes)
			SetBrakes ( state.BrakesTear );

		if (config.number)
			SetCarNumber ( state.Number );

		if (config.doors)
			SetDoors ( state.Door );

		if (config.wheelCamber)
			SetWheelCamber ( state.WheelCamber );
	}

	#endregion

	/// <summary>
	/// Runs from Awake and again from CarManager.SpawnCar. Wheels, colliders and doors are gathered
	/// only from active children, renderers from inactive ones too. Both states are reset to
	/// defaults, so call it before Load.
	/// </summary>
	public void Initialize ()
	{
		carState = CarSettings.Instance.FindCarById ( carId );
		chasisRenderers = GetComponentsInChildren<CarChasisRenderer> ( true );
		wheels = GetComponentsInChildren<CarWheel> ( false );
		toneRenderers = GetComponentsInChildren<CarToneRenderer> ( true );
		carController = GetComponent<RCC_CarControllerV3> ();
		carNumber = GetComponentInChildren<CarNumber> ( true );
		wheelColliders = GetComponentsInChildren<RCC_WheelCollider> ( false );
		carDoors = GetComponentsInChildren<CarDoorHolder> ( false );

		savedState = new TuningState ();
		currentState = new TuningState ();
	}

	private void ApplyWheelColor ( RendererHolder renderer )
	{
		// Non-colorable wheel models are painted white instead of the chosen color.
		PrefabConfig pc = config.wheelConfigs[currentState.Wheel];
		ColorConfig colorConfig = config.wheelColors[currentState.WheelColor];
		var material = renderer.Renderer.materials[renderer.materialIndex];

		var coloredMaterial = MaterialPainter.ApplyColor ( material, pc.colorable ? colorConfig.color : Color.white, true );
		MaterialPainter.ApplyMaterial ( coloredMaterial, renderer.materialIndex, renderer.Renderer );
	}

	private void ApplyTuningColor ( RendererHolder renderer, PrefabConfig pc )
	{
		// Uses the chassis color when the model is colorable, and white otherwise.
		ColorConfig cc = config.chasisColors[currentState.ChasisColor];
		var material = renderer.Renderer.materials[renderer.materialIndex];

		var coloredMaterial = MaterialPainter.ApplyColor ( material, pc.colorable ? cc.color : Color.white, true );
		MaterialPainter.ApplyMaterial ( coloredMaterial, renderer.materialIndex, renderer.Renderer );
	}

	#region Statics

	/// <summary>
	/// Tear levels are capped per list, so tear 3 with two brake configs gives 1. Integer
	/// Random.Range excludes its max, so the color and wheel picks are valid indices.
	/// </summary>
	public TuningState CreateRandomState ( int tear = 0 )
	{
		TuningState state = new TuningState ();
		state.BrakesTear = Mathf.Min ( tear, config.brakesConfigs.Count - 1 );
		state.EngineTear = Mathf.Min ( tear, config.engineConfigs.Count - 1 );
		state.NitroTear = Mathf.Min ( tear, config.nitroConfigs.Count - 1 );
		state.SuspensionTear = Mathf.Min ( tear, config.suspensionConfigs.Count - 1 );
		state.ChasisColor = UnityEngine.Random.Range ( 0, config.chasisColors.Count );
		state.WheelColor = UnityEngine.Random.Range ( 0, config.wheelColors.Count );
		state.Wheel = UnityEngine.Random.Range ( 0, config.wheelConfigs.Count );
		state.GlassTint = UnityEngine.Random.Range ( 0f, 1f );

		// Half the time front and rear clearance differ; otherwise they share one value.
		if (UnityEngine.Random.Range ( 0f, 1f ) >= 0.5f)
		{
			state.ClirrensRear = UnityEngine.Random.Range ( 0f, 1f );
			state.ClirrensFront = UnityEngine.Random.Range ( 0f, 1f );
		}
		else
			state.ClirrensRear = state.ClirrensFront = UnityEngine.Random.Range ( 0f, 1f );

		return state;
	}

	public static TuningState GetTuningState ( CarState car )
	{
		return GetTuningState ( car.id );
	}

	public static TuningState GetTuningState ( string carId )
	{
		// Same hash key as PrefsTag, so this reads what Save writes for that id.
		string data = PlayerPrefs.GetString ( carId.GetHashCode ().ToString () );
		return TuningState.Create ( data );
	}

	#endregion
}
