/*
 * Turns a one-finger swipe on the ball into a throw at the basket transform, and keeps shared game
 * state in step every frame. Update writes positions to the ModelData singleton and runs distance,
 * pitch and roll checks that freeze Time.timeScale and switch MenuController screens. It then
 * reads touch phases to drag the ball, sample swipe velocity and, on release, launch it.
 * CalculateMovement solves projectile motion to the basket and pulls the swipe's strength and
 * angle toward that ideal through IdealAdjustment. The singletons are fetched in Start, which must
 * run before Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour {
	private ModelData _modelData;
	private MenuController _menu;
	private SettingsManager _settings;
	private float _rotationValue;
	private bool _dragging;
	private Vector2 _touchBeganPosition;
	private Vector2 _touchEndPosition;
	private Vector2 _touchPosition;
	private Vector2 _touchLastPosition;
	/// <summary>
	/// Ball offset from the camera in world axes at Start; ResetBallPosition reuses its z and y
	/// along the camera's forward and up, and its z is also the screen-to-world depth while
	/// dragging.
	/// </summary>
	private Vector3 _defaultBallPosition;
	public Transform _camera;
	public Transform _canasta;
	/// <summary>
	/// Ball-to-basket distance captured at release; Update detaches the ball once it is closer than
	/// 30% of this.
	/// </summary>
	private float _initialDistanceBetweenCameraAndImageTarget;
	private Vector2 _velocity;
	/// <summary>
	/// Sliding window of per-frame swipe velocities in pixels per second, covering about the last
	/// 0.2 s of frames and averaged at release.
	/// </summary>
	private List<Vector2> _velocities;
	public GUIStyle acceptButtonStyle;
	/// <summary>
	/// Only swipe speeds strictly between 1000 and 1200 get the extra pull toward the ideal force
	/// in CalculateMovement.
	/// </summary>
	private float _launchingVelocityMaximum = 1200f;
	private float _launchingVelocityMinimum = 1000f;
	public float rollLimit = 30f;
	/// <summary>
	/// Seconds to wait after a menu closes before play resumes.
	/// </summary>
	private float _resuming = 0.2f;
	
	void Start() {
		_dragging = false;
		_menu = MenuController.getInstance();
		_modelData = ModelData.getInstance();
		_settings = SettingsManager.getInstance();
		// Must be computed before any ResetBallPosition call, which reads it.
		_defaultBallPosition = rigidbody.position - _camera.position;
		_modelData.BallPosition = _defaultBallPosition;
		_velocities = new List<Vector2>();
		// Gravity must be negative: CalculateMovement divides by -Gravity to get a real flight
		// time.
		Physics.gravity = new Vector3(0.0F, _settings.Gravity, 0.0F);
		// The ball stays kinematic, so physics leaves it alone until a throw.
		rigidbody.isKinematic = true;

		if(_modelData.IsGyroscope) {
			ResetBallPosition();
			_modelData.IsUpperHoopCollided = false;
			_modelData.IsLowerHoopCollided = false;
			_modelData.IsBallThrown = false;
		}
		
		_modelData.IsPlaying = true;
	}
	
	void Update() {
		// Ball-to-basket distance measured before this frame's changes and used by the detach
		// check below.
		float currentCameraDistance = Vector3.Distance(transform.rigidbody.transform.position, _canasta.transform.position);
		_modelData.BallPosition = _camera.transform.position;
		_modelData.BasketPosition = _canasta.transform.position;
		CheckDistances();

		if(_modelData.ResetGame) {
			ResetBallPosition();
			_modelData.ResetGame = false;
		}
		
		// && binds tighter than ||: either the game screen while playing, or the training screen
		// while training and playing.
		if(_menu.CurrentScreen() == MenuMode.MENU_OFF && _modelData.IsPlaying || _menu.CurrentScreen() == MenuMode.MENU_OFF_TRAINNING && _modelData.IsTrainning && _modelData.IsPlaying) {			
			// Game mode accepts input only while Timer is nonzero; the training screen ignores the
			// timer.
			if(_modelData.Timer != 0 || _menu.CurrentScreen() == MenuMode.MENU_OFF_TRAINNING) {			
				if(Input.touchCount == 1) {
					foreach(Touch t in Input.touches) {
						if(t.phase == TouchPhase.Began) {
							_velocity = new Vector2(0, 0);
							_dragging = true;
							_touchBeganPosition = t.position;
							_touchPosition = t.position;
							// Zero marks "no previous sample", so the first CalculateVelocity call
							// only records a position.
							_touchLastPosition = new Vector2(0, 0);
							
						} else if(t.phase == TouchPhase.Ended) {
							_touchEndPosition = t.position;
							_touchPosition = t.position;
							_dragging = false;
							
							if(!_modelData.IsBallThrown) {
								if(_modelData.IsPlaying || _modelData.IsTrainning) {

									// Adds a final sample at the release point, then averages the
									// window; samples (100,0) and (300,200) average to (200,100).
									CalculateVelocity();
									_velocity = Vector2.zero;
									foreach(Vector2 v in _velocities) {
										_velocity += v;
									}

									_velocity /= _velocities.Count;
									_velocities.Clear();

									Vector3 playerDirection = GetPlayerDirection();
									CalculateMovement(playerDirection);
									// Captured before physics moves the ball, as the reference for
									// the detach check and the release state.
									_initialDistanceBetweenCameraAndImageTarget = Vector3.Distance(transform.rigidbody.transform.position, _canasta.transform.position);
									_modelData.IsBallThrown = true;
									_modelData.CanTimeCountDown = true;
								}
							}
							
						} else if (t.phase == TouchPhase.Moved) {
							_touchPosition = t.position;
							try {
									if(_modelData.IsBallThrown == false) {
										// The ball follows the finger at a fixed depth in front of
										// the camera, and only before a throw.
										transform.rigidbody.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, _defaultBallPosition.z));
									}
							} catch (Exception e) {
									Debug.Log(e.Message);
							}
						}
					}
				}
			}
			
			// Samples on every dragging frame, so a finger held still adds zero samples that lower
			// the average.
			if(_dragging) {
				CalculateVelocity();
			}

			if(_modelData.IsBallThrown == true) {
				// Spins the ball 7 degrees per frame about its local x axis, so the spin rate
				// depends on frame rate.
				transform.Rotate(-7,0,0);
			}
		}
		
		CheckBallOnTheFloor();

		// Detaches the ball from the camera it was parented to; released 5 units away, it detaches
		// once under 1.5.
		if(_modelData.IsBallThrown == true && currentCameraDistance < _initialDistanceBetweenCameraAndImageTarget * 0.3f) {
			transform.rigidbody.transform.parent = null; 
		}

		// The ball is drawn only when the image target is tracked or in gyroscope mode.
		renderer.enabled = _modelData.TrackableFound || _modelData.IsGyroscope;
		
		if(!_modelData.IsPlaying) {
			if(_menu.CurrentScreen() == MenuMode.MENU_OFF || _menu.CurrentScreen() == MenuMode.MENU_OFF_TRAINNING) {
				// After about 0.2 s of deltaTime, stale samples from before the pause are cleared
				// so they do not enter the next average.
				if(_resuming < 0) {
					_velocities.Clear();
					_modelData.IsPlaying = true;
					_resuming = 0.2f;
				} else {
					_resuming -= Time.deltaTime;
				}
			}
		}
	}
	
	private void CheckDistances () {
		// Camera-to-basket distance, unlike the ball-to-basket distance used in Update.
		float currentCameraDistance = Vector3.Distance(_camera.transform.position, _canasta.transform.position);
		_modelData.CurrentDistance = currentCameraDistance;
		
		// Only these screens are handled; on any other screen the pause state and Triple are left
		// as they are.
		if(_menu.CurrentScreen() == MenuMode.MENU_OFF || _menu.CurrentScreen() == MenuMode.MENU_OFF_TRAINNING ||
			_menu.CurrentScreen() == MenuMode.MENU_TRACKABLE_NOT_FOUND || _menu.CurrentScreen() == MenuMode.MENU_MIN_DISTANCE ||
			_menu.CurrentScreen() == MenuMode.MENU_MIN_DISTANCE_GAME ||	_menu.CurrentScreen() == MenuMode.MENU_ROLLED ||
			_menu.CurrentScreen() == MenuMode.MENU_LOOKING_DOWN ||	_menu.CurrentScreen() == MenuMode.MENU_LOOKING_UP) {
			
			// The settings minimum is checked first; the level minimum only if the first raised no
			// alert.
			bool shouldShowAlert = CheckMinDistance();
			
			if(!shouldShowAlert) {
				shouldShowAlert = CheckMinDistanceGame();
			}

			// In training the alert checks never switch screens, so play always goes on to the
			// resume branch.
			if(!shouldShowAlert || _modelData.IsTrainning) {
				if(_modelData.IsGyroscope) {
					// Gyroscope mode also needs the basket in view and the roll within limits;
					// those checks switch the screen themselves.
					if(!CheckBasketOutsideFOV(currentCameraDistance) && !CheckCameraRoll()) {
						Time.timeScale = 1;
						if(_modelData.IsTrainning) {
							_menu.ChangeScreen(MenuMode.MENU_OFF_TRAINNING);
						}else {
							_menu.ChangeScreen(MenuMode.MENU_OFF);
						}
					}
				}else if(_modelData.TrackableFound) {
					Time.timeScale = 1;
					if(_modelData.IsTrainning) {
						_menu.ChangeScreen(MenuMode.MENU_OFF_TRAINNING);
					}else {
						_menu.ChangeScreen(MenuMode.MENU_OFF);
					}
				}
			}

			// Triple changes only while the ball is held, so a shot in flight keeps its value from
			// release.
			if(currentCameraDistance > _settings.TripleDistance) {
				if(!_modelData.IsBallThrown) {
					_modelData.Triple = true;
				}
			} else {
				if(!_modelData.IsBallThrown) {
					_modelData.Triple = false;
				}
			}
		}
	}

	private bool CheckBasketOutsideFOV(float currentCameraDistance) {
		// Converts Unity's 0 to 360 pitch into signed elevation, positive looking up: 350 becomes
		// 10 and 20 becomes -20.
		float angleX = _camera.transform.localEulerAngles.x;
		angleX = 360 - angleX;
		if(angleX > 180) {
			angleX-=360; 
		}
		Vector3 camPos = new Vector3(_camera.transform.position.x, 0, _camera.transform.position.z); 
		Vector3 basketPos = new Vector3(_canasta.transform.position.x, 0, _canasta.transform.position.z); 
		float floatDist = Vector3.Distance(camPos , basketPos );		
		// Elevation of the basket from the camera in degrees, from 0 to 90; horizontal 4 and
		// straight 5 give about 36.9.
		float angleAux = (float)Math.Acos(floatDist/currentCameraDistance) * Mathf.Rad2Deg;
		float camHalfViwExpect = _camera.camera.fieldOfView * 0.5f;
		
		// The tolerance is uneven, a full field of view downward but half upward; with FOV 60 and
		// angleAux 36.9, "down" fires below -23.1 and "up" above 66.9.
		if(angleX < angleAux - camHalfViwExpect*2) {
			Time.timeScale = 0;
			_menu.ChangeScreen(MenuMode.MENU_LOOKING_DOWN);
			return true;

		}else if(angleX > angleAux + camHalfViwExpect) {
			Time.timeScale = 0;
			_menu.ChangeScreen(MenuMode.MENU_LOOKING_UP);
			return true;
		}		
		return false;
	}

	/// <summary>
	/// A 3 s grace timer reset while far enough; inside the level minimum it counts down, but being
	/// 0.3 or more inside alerts at once, still gated by the blinking time.
	/// </summary>
	private bool CheckMinDistanceGame() {
		bool hitMinDistance = _modelData.CurrentDistance < _modelData.CurrentLevelData.MinimumDistance;
		bool shouldShowAlert = false;

		if(!hitMinDistance) {
			_modelData.FartherMinimumDistanceGame = 3;
		} else if((_modelData.FartherMinimumDistanceGame > 0 && _modelData.CurrentDistance < _modelData.CurrentLevelData.MinimumDistance - 0.3f) || _modelData.FartherMinimumDistanceGame <= 0) {
			if(_modelData.MinimumDistanceBlinkingTime <= 0) {
				shouldShowAlert = true;
			}
		} else {
			_modelData.FartherMinimumDistanceGame -= Time.deltaTime;
		}
		if(shouldShowAlert && !_modelData.IsTrainning) {
			// Zeroing the timer keeps the alert up until the distance recovers above the limit.
			_modelData.FartherMinimumDistanceGame = 0;
			if(_modelData.TrackableFound || _modelData.IsGyroscope) {
				Time.timeScale = 0;
				_menu.ChangeScreen(MenuMode.MENU_MIN_DISTANCE_GAME);
			}
		}
		return shouldShowAlert;
	}

	/// <summary>
	/// Same grace logic as CheckMinDistanceGame, against the settings minimum and without the
	/// blinking gate.
	/// </summary>
	private bool CheckMinDistance() {
		bool hitMinDistance = _modelData.CurrentDistance < _settings.MinDistance;
		bool shouldShowAlert = false;

		if(!hitMinDistance) {
			_modelData.FartherMinimumDistance = 3;
		} else if((_modelData.FartherMinimumDistance > 0 && _modelData.CurrentDistance < _settings.MinDistance - 0.3f) || _modelData.FartherMinimumDistance <= 0) {
			shouldShowAlert = true;
		} else {
			_modelData.FartherMinimumDistance -= Time.deltaTime;
		}

		if(shouldShowAlert && !_modelData.IsTrainning) {
			_modelData.FartherMinimumDistance = 0;
			if(_modelData.TrackableFound || _modelData.IsGyroscope) {
				Time.timeScale = 0;
				_menu.ChangeScreen(MenuMode.MENU_MIN_DISTANCE);
			}
		}
		return shouldShowAlert;
	}

	private bool CheckCameraRoll () {
		float roll = _camera.localEulerAngles.z;
		// Roll within rollLimit either side of 0 passes; with 30, both 20 and 340 pass and 45
		// fails. Time.timeScale is not changed here.
		if((roll >  rollLimit && roll < (360 - rollLimit))) {
			_menu.ChangeScreen(MenuMode.MENU_ROLLED);
			return true;
		}
		return false;
	}

	private void CheckBallOnTheFloor() {
		if(transform.rigidbody.transform.position.y < -1) {
			ResetBallPosition();
			// The 2- or 3-point tally grows unless both hoop flags were set during the flight;
			// Triple was fixed before release.
			if(!_modelData.IsUpperHoopCollided || !_modelData.IsLowerHoopCollided) {
				if(_modelData.Triple) {
					_modelData.CurrentGameData.throws3points++;
				} else {
					_modelData.CurrentGameData.throws2points++;
				}
			}
			_modelData.IsUpperHoopCollided = false;
			_modelData.IsLowerHoopCollided = false;
			// Clearing this re-enables dragging and the next throw.
			_modelData.IsBallThrown = false;
		}
	}
	
	private void ResetBallPosition() {
		// Reparents to the camera, then places the ball along the camera's forward and up; the x
		// offset is not used.
		transform.rigidbody.transform.parent = _camera;
		transform.rigidbody.transform.position = _camera.transform.position;
		transform.rigidbody.transform.position += _camera.transform.forward * _defaultBallPosition.z;
		transform.rigidbody.transform.position += _camera.transform.up * _defaultBallPosition.y;
		rigidbody.isKinematic = true;
	}
	
	private void CalculateVelocity() {
		if(_touchLastPosition != Vector2.zero) {
			// Pixels per second; 12 px over a 0.016 s frame gives 750.
			Vector2 v = (_touchPosition - _touchLastPosition) / Time.deltaTime;
			_velocities.Add(v);	
			// At 60 fps this keeps about 12 samples, dropping only the oldest one per call.
			int maxElements = (int)(0.2f / Time.deltaTime);
			if(_velocities.Count > maxElements) {
				_velocities.RemoveAt(0);
			}
		}

		_touchLastPosition = _touchPosition;
	}

	private void ImpulseBall() {
		Vector3 vImpulseAux = new Vector3 (0, Mathf.Tan(_settings.Angle), 0);
		Vector3 direction = Vector3.Normalize(_touchEndPosition - _touchBeganPosition);
		Vector2 angle = _velocity.normalized;
		direction = _camera.transform.TransformDirection(new Vector3(angle.x, 0, angle.y));
		
		Vector3 impulse = direction + vImpulseAux;
		rigidbody.isKinematic = false;
		
		float velocity = _velocity.magnitude * _initialDistanceBetweenCameraAndImageTarget / 20000;
		velocity = Mathf.Sqrt(Mathf.Sqrt(velocity)) * _initialDistanceBetweenCameraAndImageTarget / 2f;
		if(velocity > 10) {
			velocity = 10;
		} 
		if(velocity < 1) {
			velocity = 1;
		}
		
		rigidbody.AddForce(impulse * velocity, ForceMode.Impulse);
	}

	private Vector3 GetPlayerDirection() {
		Vector3 vImpulseAux = new Vector3 (0, Mathf.Tan(_settings.Angle), 0);
		Vector3 direction = Vector3.Normalize(_touchEndPosition - _touchBeganPosition);
		Vector2 angle = _velocity.normalized;
		direction = _camera.transform.TransformDirection(new Vector3(angle.x, 0, angle.y));
		
		Vector3 impulse = direction + vImpulseAux;
		return impulse;
	}

	private void CalculateMovement(Vector3 playerDirection) {
		try {
			Vector3 basketPosition = _canasta.position;
			Vector3 ballPosition = transform.rigidbody.transform.position;
			Vector3 relativeBallPosition = ballPosition - basketPosition;
			
			// Transform the coordinate system so that the forward vector z points in the same direction as the horizontal vector between the basket and the ball, and the x component of the relative position vector is 0.
			Vector3 simplifiedBallPosition = relativeBallPosition;
			simplifiedBallPosition.y = 0;
			// Rotates so the horizontal ball offset lies along +z, leaving x at 0.
			Quaternion toInitialBallPositionRotation = Quaternion.FromToRotation(simplifiedBallPosition, new Vector3(0, 0, 1));
			relativeBallPosition = toInitialBallPositionRotation * relativeBallPosition; // After these two steps we will work on this new coordinate system, currently (0, relativeBallPosition.y, relativeBallPosition.z)

			// Getting the setting angle.
			float verticalAngle = _settings.Angle;
			// Replaces the previous line; the ball 2 below the basket gives t = 1 and MaxAngle,
			// and 1 above gives MinAngle.
			verticalAngle = Mathf.Lerp(_settings.MinAngle, _settings.MaxAngle, Mathf.Clamp((1 - relativeBallPosition.y) / 3.0f, 0, 1));
			verticalAngle = verticalAngle * Mathf.PI / 180; // The angle is converted to radians.

			/* Setting the force. */

			// Solving the movement equations to find the wanted vertical and horizontal force to the ball.
			float flightTime = Mathf.Sqrt((relativeBallPosition.y + Mathf.Abs(relativeBallPosition.z) * Mathf.Tan(verticalAngle)) / (0.5f * - _settings.Gravity));
			float force = Mathf.Abs(relativeBallPosition.z) / (Mathf.Cos(verticalAngle) * flightTime);

			// Transforming the direction back to the initial coordinate system.
			Vector3 impulseDirection = new Vector3(0, Mathf.Sin(verticalAngle), -Mathf.Cos(verticalAngle));
			impulseDirection = Quaternion.Inverse(toInitialBallPositionRotation) * impulseDirection;

			float velocity = _velocity.magnitude;
			// Baseline force from swipe speed; 1100 px/s gives about 3.67.
			float minAceptableForce = velocity / 300;

			float neccessaryForce = minAceptableForce;
			if(velocity > _launchingVelocityMinimum && velocity < _launchingVelocityMaximum) {
				neccessaryForce = IdealAdjustment(velocity / 300 * force / 4, force, 2);
			}
			
			if(neccessaryForce > 8){ // If it is too high, clamp it
				neccessaryForce = 8;
			}

			// Closeness to the ideal, never above 1: 6 against 8 gives 0.75, and 10 against 8
			// gives 0.8.
			float inputDelta = neccessaryForce / force;
			if(inputDelta > 1) { // Invert the ratio so it never exceeds 1
				inputDelta = force / neccessaryForce;
			}

			float distanceCameraCanasta = Vector3.Distance(_camera.transform.position, _canasta.transform.position);

			// Help grows from 1 at MinDistance to MaxHelpRatio at MaxDistance; Mathf.Lerp clamps
			// the fraction to 0..1.
			float maxHelpRatio = Mathf.Lerp(1, _settings.MaxHelpRatio, (distanceCameraCanasta - _settings.MinDistance) / (_settings.MaxDistance - _settings.MinDistance));

			if(inputDelta > 0.5) {
				// Only inputs already at least half way to the ideal get help; strength 1 would
				// return them unchanged.
				neccessaryForce = IdealAdjustment(neccessaryForce, force, Mathf.Lerp(1, maxHelpRatio, inputDelta));
			}
			
			/* Setting the direction. */

			Vector3 localImpulseDirection = _camera.transform.InverseTransformDirection(impulseDirection);
			// Vector3.Angle is unsigned, 0 to 180 degrees; both values are converted to radians,
			// and the Vector2 swipe becomes a Vector3 with z 0.
			float currentImpulseAngle = Vector3.Angle(localImpulseDirection, new Vector3(1.0f, 0.0f, 0.0f)) * Mathf.PI / 180;
			float currentInputAngle = Vector3.Angle(_velocity, new Vector3(1.0f, 0.0f, 0.0f)) * Mathf.PI / 180;
			currentInputAngle = IdealAdjustment(currentInputAngle, currentImpulseAngle, 2.0f);
			impulseDirection = new Vector3(Mathf.Cos(currentInputAngle), Mathf.Sin(currentInputAngle), 0);
			impulseDirection = _canasta.transform.TransformDirection(impulseDirection);
			// Tilts the aimed direction about the camera's right axis by 90 minus the launch
			// elevation in degrees.
			impulseDirection = Quaternion.AngleAxis(90 - verticalAngle * 180 / Mathf.PI, _camera.transform.right) * impulseDirection;
			
			// Applying the throw to the ball.
			impulseDirection =  Vector3.Normalize(impulseDirection) * neccessaryForce;
			rigidbody.isKinematic = false;	
			rigidbody.AddForce(impulseDirection * 0.65f, ForceMode.Impulse);
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Returns ideal·(valor/ideal)^(1/strength): strength 1 gives valor, 2 gives the geometric mean
	/// (valor 4, ideal 9 gives 6), and higher values land closer to ideal.
	/// </summary>
	private float IdealAdjustment(float valor, float ideal, float strength) {
		float ratio = valor / ideal;
		float e = Mathf.Pow(ratio, 1 / strength);
		return e * ideal;
	}

	
	void OnCollisionEnter(Collision col) {
		
		// Plays only if no sound is already playing, with volume rising with impact speed.
		if(_modelData.SoundsEnabled && audio && !audio.isPlaying) {
			audio.volume = col.relativeVelocity.magnitude;
			audio.Play();
		}
	}
}
