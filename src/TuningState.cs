/*
 * One car's chosen tuning values, saved and restored as JSON; Clone is a round trip through that
 * JSON and gives an independent copy.
 */
using UnityEngine;

[System.Serializable]
public class TuningState 
{
	public int ChasisColor;
	public int Wheel;
	public int WheelColor;
	public int EngineTear;
	public int SuspensionTear;
    public int BrakesTear;
    public int NitroTear;
	public float ClirrensFront = 0.2f;
	public float ClirrensRear = 0.2f;
    public float WheelCamber;
	public float GlassTint = 0.1f;
	public string Number = "PLAYER";
	public int Spoiler;
	public int Hood;
    public int Door;

	public static TuningState Create(string json) 
	{
		try {		
			return JsonUtility.FromJson<TuningState>(json);
		} catch {
			return new TuningState();
		}
	}

	public string Serialize()
	{
		return JsonUtility.ToJson(this);
	}

	public TuningState Clone()
	{
		return Create(Serialize());
	}

	public override string ToString()
	{
		return Serialize();
	}
}
