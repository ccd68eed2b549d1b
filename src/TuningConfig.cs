/*
 * Per-car tuning catalogue: boolean flags switch each tuning category on, and the config objects
 * and lists beside them hold that category's options. Every option inherits a display name, icon,
 * price and localization flag from BaseConfig.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TuningConfig 
{
	public bool chasisColor;
	public bool clirrens;
	public bool wheels;
	public bool wheelColor;
	public bool engine;
	public bool suspension;
	public bool brakes;
	public bool nitro;
	public bool glassTint;
	public bool number;
	public bool spoilers;
	public bool hoods;
    public bool doors;
    public bool wheelCamber;

	public int maxRepairCost = 1000;

	public GlassTintConfig glassTintConfig = new GlassTintConfig();
	/// <summary>
	/// chasisColors holds ColorConfig entries that also carry a material, while wheelColors holds
	/// plain ColorConfig entries.
	/// </summary>
	public List<ChasisColorConfig> chasisColors = new List<ChasisColorConfig>();
	public List<ColorConfig> wheelColors = new List<ColorConfig>();
	public List<PrefabConfig> wheelConfigs = new List<PrefabConfig>();
	public ClirrensConfig clirrensConfig = new ClirrensConfig();
	public List<EngineConfig> engineConfigs = new List<EngineConfig>();
	public List<SuspensionConfig> suspensionConfigs = new List<SuspensionConfig>();
    public List<BrakesConfig> brakesConfigs = new List<BrakesConfig>();
    public List<NitroConfig> nitroConfigs = new List<NitroConfig>();
	public NumberConfig numberConfig = new NumberConfig();
	public List<PrefabConfig> spoilersConfig = new List<PrefabConfig>();
	public List<PrefabConfig> hoodsConfig = new List<PrefabConfig>();
    public WheelCamberConfig wheelCamberConfig = new WheelCamberConfig();

    public List<DoorsConfig> doorConfigs = new List<DoorsConfig>();
}

[System.Serializable]
public class DoorsConfig : BaseConfig 
{
    public bool rotate;
    public bool move;
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
}

[System.Serializable]
public class ColorConfig : BaseConfig 
{
	/// <summary>
	/// Initialized to white; without it a Color field would default to transparent black.
	/// </summary>
	public Color color = Color.white;
}

[System.Serializable] 
public class ChasisColorConfig : ColorConfig 
{
	public Material material;
}

[System.Serializable]
public class PrefabConfig : BaseConfig 
{
	public GameObject prefab;
	public Vector3 positionOffset = Vector3.zero;
	public Vector3 rotationOffset = Vector3.zero;
	public float scale = 1;
	public bool colorable = true;
}

[System.Serializable]
public class ClirrensConfig : BaseConfig 
{
	/// <summary>
	/// The default range of .05 to .5 contains TuningState's default clearance of 0.2.
	/// </summary>
	public float min = .05f;
	public float max = .5f;
}

[System.Serializable]
public class WheelCamberConfig : BaseConfig 
{
	/// <summary>
	/// Same default range as ClirrensConfig.
	/// </summary>
	public float min = .05f;
	public float max = .5f;
}

[System.Serializable]
public class EngineConfig : BaseConfig 
{
	public int power;
	public int maxSpeed;
}

[System.Serializable]
public class GlassTintConfig : BaseConfig 
{
	public Material material;
	/// <summary>
	/// The lower default of .1 matches TuningState's default GlassTint.
	/// </summary>
	public float min = .1f;
	public float max = 1f;
}

[System.Serializable]
public class SuspensionConfig : BaseConfig 
{
	public float front = 7000;
	public float rear = 7000;
	public float forward = 1000;
	public int spring = 40000;
	public int damping = 1500;
}

[System.Serializable]
public class BrakesConfig : BaseConfig 
{
	public int power;
}

[System.Serializable]
public class NitroConfig : BaseConfig 
{
	public int power;
}

[System.Serializable]
public abstract class BaseConfig 
{
	public bool localized;
	public string name;
    public Sprite icon;
    public int price = 1000;
    public Color iconColor = Color.white;
}

/// <summary>
/// Adds nothing; it exists because numberConfig needs a concrete type and BaseConfig is abstract.
/// </summary>
[System.Serializable]
public class NumberConfig : BaseConfig {}
