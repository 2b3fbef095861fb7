using UnityEngine;

/// <summary>
/// The main camera's follow settings, read from the Camera sheet by GoogleDatabase.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public float distToPlayerDefault;
	public float distToPlayerSpeedUp;
	public float heightToPlayerDefault;
	public float heightToPlayerSpeedUpLand;
	public float heightToPlayerSpeedUpAir;
	public float fovDefault;
	public float fovSpeedUpLand;
	public float fovSpeedUpAir;
	public float rotationDefault;
	public float rotationSpeedUpLand;
	public float rotationSpeedUpAir;
	public float shakeHitMaxDisplacement;
	public float shakeHitSpeed;
	public float shakeHitDuration;
	public float shakeTurboMaxDisplacement;
	public float shakeTurboSpeed;
}
