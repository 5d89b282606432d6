/*
 * Eases this camera's position or orthographic size toward a target over a duration, using one
 * coroutine per property. SetCameraMove and SetCameraSize ignore a request while the same property
 * is still animating. Otherwise they reset the elapsed time and start the coroutine. The coroutine
 * interpolates from the value at its start using GetEasing, snaps to the target at the end and
 * clears the busy flag. Awake starts a one-second move to the origin.
 */
using UnityEngine;
using System.Collections;

public class SceneSkitCamera : MonoBehaviour
{
	public enum EasingType
	{
		Linear = 0 ,
		Cubic_In , 
		Cubic_Out , 
		Cubic_InOut
	}

	/// <summary>
	/// For size changes, only nextVec.x is used, as the target orthographic size.
	/// </summary>
	public struct CameraData
	{
		public Vector3 nextVec;
		public float useTime;
		public EasingType easeType;
		public float delayTime;

	}


	const int CAMERA_DEFFOLT_SIZE = 32;

	/// <summary>
	/// Busy flags. While one is set, new requests for that property are dropped.
	/// </summary>
	bool	m_moveFlg  = false;
	bool	m_sizeFlg  = false;

	float	m_nowMoveTime = 0;
	float	m_nowSizeTime = 0;

	CameraData	m_MoveData;
	CameraData	m_SizeData;

	// Use this for initialization
	void Awake ()
	{


			   SetCameraMove(
		new Vector3(0 , 0 , 0) , 1f ,
		EasingType.Cubic_In);

	}

	// Update is called once per frame
	void Update ()
	{




	}


	/// <summary>
	///     カメラを移動させる
	/// </summary>
	public void SetCameraMove(Vector3 _nextPos , float _useTime
		, EasingType _easeType)
	{
		//既に動いていた場合は無視

		if (m_moveFlg == true) return;

		// Reset before the coroutine starts; the coroutine advances it.
		m_nowMoveTime = 0;

		m_moveFlg = true;

		m_MoveData.nextVec	= _nextPos;
		m_MoveData.useTime	= _useTime;
		m_MoveData.easeType = _easeType;
		m_MoveData.delayTime = 0;

		StartCoroutine("CameraMoveUpdate" , m_MoveData);

	}



	/// <summary>
	///     カメラをズームさせる
	/// </summary>
	public void SetCameraSize(Vector3 _nextPos, float _useTime
		, EasingType _easeType)
	{
		//既に動いていた場合は無視
		if (m_sizeFlg == true) return;

		m_nowSizeTime = 0;
		m_sizeFlg = true;

		m_SizeData.nextVec = _nextPos;
		m_SizeData.useTime = _useTime;
		m_SizeData.easeType = _easeType;

		StartCoroutine("CameraSizeUpdate" , m_SizeData);

	}


	/// <summary>
	///     CameraMoveの実体です
	/// </summary>
	public	IEnumerator	CameraMoveUpdate(CameraData _data)
	{
		// Position is start minus moveVec times the eased value, so 0 gives the start and 1 gives
		// the target. Example: start (10,0,0), target (0,0,0) and value 0.5 give (5,0,0).
		Vector3 moveVec =
			this.transform.position - _data.nextVec;

		Vector3 StartPos = this.transform.position;


		yield return new WaitForSeconds(_data.delayTime);

		while (m_nowMoveTime < _data.useTime)
		{
			float value = 
				GetEasing(m_nowMoveTime / _data.useTime , _data.easeType);

			this.transform.position = new Vector3
				(
					StartPos.x - moveVec.x * value,
					StartPos.y - moveVec.y * value,
					StartPos.z - moveVec.z * value
				);



			m_nowMoveTime += Director.DeltaTime;
			yield return null;

		}
		// Snaps to the exact target, because the last step inside the loop used a value below 1.
		this.transform.position = _data.nextVec;

		m_moveFlg = false;
	}

	/// <summary>
	///     CameraZoomの実体です
	/// </summary>
	public IEnumerator CameraSizeUpdate(CameraData _data)
	{

		// Example: a size of 32, a target of 16 and value 0.5 give 24.
		float sizeChange = 
			camera.orthographicSize - _data.nextVec.x;

		float StartVec = camera.orthographicSize;

		GameHelper.Log("AGBS" + _data.nextVec.x);

		yield return new WaitForSeconds(_data.delayTime);

		while (m_nowSizeTime < _data.useTime)
		{
			float value =
				GetEasing(m_nowSizeTime / _data.useTime, _data.easeType);

			camera.orthographicSize = 
				StartVec - sizeChange * value;

			m_nowSizeTime += Director.DeltaTime;
			yield return null;

		}

		camera.orthographicSize = _data.nextVec.x;
		m_sizeFlg = false;


	}

	/// <summary>
	///     イージング値の設定
	/// </summary>
	private	float	GetEasing(float normalizeTime , EasingType _easeType)
	{
		// Linear returns t unchanged; Cubic_In returns t cubed, so t=0.5 gives 0.125.
		float ret = 0.0f;
		float b = 1.0f;
		float c = normalizeTime;
		float d = 0.0f;


		switch (_easeType)
		{
			case EasingType.Linear://Linear
				ret = c;
				break;

			case EasingType.Cubic_In://Cubic
				ret = (b * c * c * c  + d);
				break;


		}


		return ret;
	}
}
