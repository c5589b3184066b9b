/*
 * Frames both duelists with the camera on portrait screens. Start runs as a coroutine that waits
 * until the BattleController singleton exists with both player controllers and the battle has
 * started, then caches each animator transform and its CameraPoint child. LateUpdate repeats that
 * readiness check and, only when the screen is taller than wide, calls ZoomVerticalAspect. That
 * method widens or narrows the camera distance to keep player 1's point inside a viewport x band,
 * then eases position and rotation toward the midpoint of both points. The damage event handler is
 * subscribed only while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels
{
public class BattleCameraController : MonoBehaviour
{
	private enum Zoom
    {
		In,
		Out
    }
	[SerializeField]
	private Vector3 _deltaPosition;
	[SerializeField]
	private Vector3 _lookAtDeltaPosition;
	[SerializeField]
	private float _distance;
	[SerializeField]
	private float _maxDistance;
	[SerializeField]
	private float _minDistance;
	[SerializeField]
	private float _zoomSpeed;

	[Header("For vertical aspect")]
	[SerializeField]
	private float _maxPlayerX;
	[SerializeField]
	private float _minPlayerX;
	[SerializeField]
	private float _playerX;
	[SerializeField]
	private float _playerTrueX;

	[Header("For horizontal aspect")]
	[SerializeField]
	private float _minPlayerY;
	[SerializeField]
	private float _maxPlayerY;
	[SerializeField]
	private float _playerY;

	private Vector3 _debugPosition;
	private Transform _playerTarget;
	private Transform _opponentTarget;
	private Camera _camera;
	private Zoom _zoom;
	private float _startTime;
	private float _startDistance;
	private float _zoomDistance;
	private Transform _playerCameraPoint;
	private Transform _opponentCameraPoint;
	private float _time = 2;
	private float _targetDistance;
	private float _prevFracJourney;
	private Vector3 _center;
    [SerializeField]
	private GUIEffect _cameraDamageEffect;
	[SerializeField]
	private GUIEffect _cameraCritDamageEffect;

	protected IEnumerator Start()
	{
		// Yields one frame per loop. The cached transforms and camera stay null until this loop
		// ends, which is why LateUpdate and ZoomVerticalAspect check the same conditions and the
		// camera points.
		while (Singleton<BattleController>.instance == null ||
			Singleton<BattleController>.instance.player1Controller == null ||
			Singleton<BattleController>.instance.player2Controller == null ||
			!Singleton<BattleController>.instance.battleStarted)
		{
			yield return 0;
		}
		_playerTarget = Singleton<BattleController>.instance.player1Controller.animatorTransform;
		_playerCameraPoint = _playerTarget.GetChildByName("CameraPoint");

		_opponentTarget = Singleton<BattleController>.instance.player2Controller.animatorTransform;
		_opponentCameraPoint = _opponentTarget.GetChildByName("CameraPoint");

		_camera = GetComponent<Camera>();
		_distance = _minDistance;
		_zoom = Zoom.In;
	}

    void OnEnable()
    {
		// Paired with the removal in OnDisable so the static event does not keep calling a
		// disabled or destroyed camera.
		BattleController.DamageDealt += BattleController_DamageDealt;
    }

    void OnDisable()
    {
		BattleController.DamageDealt -= BattleController_DamageDealt;
	}


    void LateUpdate()
	{
		if (Singleton<BattleController>.instance == null ||
			Singleton<BattleController>.instance.player1Controller == null ||
			Singleton<BattleController>.instance.player2Controller == null ||
			!Singleton<BattleController>.instance.battleStarted)
		{
			return;
		}
		if (isVerticalAspect)
        {
			ZoomVerticalAspect();
        }
	}

    /// <summary>
    /// Portrait when width &lt; height; on landscape screens this component does not move the
    /// camera.
    /// </summary>
    bool isVerticalAspect => Screen.width < Screen.height;

    private void ZoomVerticalAspect()
	{
		if (_playerCameraPoint == null || _opponentCameraPoint == null)
		{
			return;
		}

		_center = (_playerCameraPoint.position + _opponentCameraPoint.position) / 2;
		// Clamps the stored zoom distance into [_minDistance, _maxDistance] before adjusting it.
		// It starts at 0, so the first frame raises it to _minDistance.
		if (_zoomDistance < _minDistance)
		{
			_zoomDistance = _minDistance;
		}
		else if (_zoomDistance > _maxDistance)
		{
			_zoomDistance = _maxDistance;
		}

		// Viewport x of player 1's camera point, where 0 is the left screen edge and 1 the right.
		_playerX = _camera.WorldToViewportPoint(_playerCameraPoint.position).x;

		// Too far left zooms out by _zoomSpeed per second; too far right zooms in. A step that
		// would cross a bound is skipped. For example, with max 10, current 9.95 and a step of
		// 0.1, the distance stays 9.95.
		if (_playerX < _minPlayerX)
		{
			if (_zoomDistance + Time.deltaTime * _zoomSpeed <= _maxDistance)
			{
				_zoomDistance += Time.deltaTime * _zoomSpeed;
			}
		}
		else if (_playerX > _maxPlayerX)
		{
			if (_zoomDistance - Time.deltaTime * _zoomSpeed >= _minDistance)
			{
				_zoomDistance -= Time.deltaTime * _zoomSpeed;
			}
		}

		// The target sits _zoomDistance along player 1's right from the midpoint, plus
		// _deltaPosition. Lerping by deltaTime * 5 closes about that fraction of the gap each
		// frame.
		transform.position = Vector3.Lerp(transform.position, _center + _playerTarget.right * _zoomDistance + _deltaPosition, Time.deltaTime * 5);

		var rot = Quaternion.LookRotation(_center + _lookAtDeltaPosition - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 5);
	}

	/// <summary>
	/// Switching from In, or a recalculate request, records the start time, the span left to max
	/// and the start distance. Each call then lerps by elapsed time * _zoomSpeed over that span.
	/// For example, with distance 4, max 10 and speed 2, after 1.5 s fracJourney is 3/6 = 0.5 and
	/// _distance is 7. A zero span uses 0.5.
	/// </summary>
	private void ZoomOut(bool recalculate)
	{
		if (_zoom == Zoom.In || recalculate)
		{
			_zoom = Zoom.Out;
			_startTime = Time.time;
			_zoomDistance = _maxDistance - _distance;
			_startDistance = _distance;
		}
		float distCovered = (Time.time - _startTime) * _zoomSpeed;
		float fracJourney = (_zoomDistance == 0) ? 0.5f : distCovered / _zoomDistance;
		_distance = Mathf.Lerp(_startDistance, _maxDistance, fracJourney);
	}

	/// <summary>
	/// Mirrors ZoomOut toward _minDistance. A zero span reuses the previous fraction instead of
	/// dividing by zero.
	/// </summary>
	private void ZoomIn(bool recalculate)
	{
		if (_zoom == Zoom.Out || recalculate)
		{
			_zoom = Zoom.In;
			_startTime = Time.time;
			_zoomDistance = _distance - _minDistance;
			_startDistance = _distance;
		}
		float distCovered = (Time.time - _startTime) * _zoomSpeed;
		float fracJourney = (_zoomDistance == 0) ? _prevFracJourney : distCovered / _zoomDistance;
		_prevFracJourney = fracJourney;
		_distance = Mathf.Lerp(_startDistance, _minDistance, fracJourney);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawSphere(_center, 0.2f);

		Gizmos.color = Color.green;
		Gizmos.DrawSphere(_debugPosition, 0.2f);
	}

	private void BattleController_DamageDealt(BattleAction action)
    {
		if (action == null)
        {
			return;
        }
		if (action.info.type == BattleValueType.Defensive)
        {
			return;
        }
    }
}
}
