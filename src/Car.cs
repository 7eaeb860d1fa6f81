/*
 * Drives a WheelCollider car each physics step. It turns body speed into a 0–1 fraction, steers
 * the steered wheels toward `target` within a speed-dependent limit, and derives engine RPM and an
 * equal per-wheel torque from the powered wheels' average RPM, the gear ratio and the torque
 * curve. Gear selection runs after torques are applied, so a shift takes effect on the next
 * FixedUpdate. The five tuning curves can be copied into and out of static fields through
 * context-menu commands, so curves can be passed between instances in one session. Player cars
 * also get engine audio, auto-flip recovery and, at medium quality or above, skid mark objects.
 */
using UnityEngine;
using System.Collections.Generic;


public class Car: MonoBehaviour
{
	public bool isPlayer;
	public float breaking;
	public float acceleration;
	public Vector3 target;

	public AnimationCurve torqueCurve;
	public AnimationCurve gearRatios;
	public AnimationCurve downForceCurve;
	public AnimationCurve stearCurve;
	public AnimationCurve breakCurve;


	public CarWheelDef[] wheels;
	public int gear;
	public float motorRPM;
	public float avarageWheelRPM;
	public float totalMotorTorque;
	public float speed;
	public bool autoFlip;

	//--------------
	private Vector3 lastPosition = new Vector3();
	public Vector3 velocity = new Vector3();

	public float maxSteer = 45;
	public float breakForce = 100;
	public bool automatic = true;
	public float steerEasing = 3;

	public float driveRatio = 3.5f;
	public float minRPM = 700;
	public float topSpeed = 50;
	public float shiftDownRPM = 1000;
	public float shiftUpRPM = 6500;
	public float downForce = 100;

	/// <summary>
	/// The first recovery waits 10 seconds; after any upright step the else branch resets it to 2.
	/// </summary>
	float flipTime = 10;

	List<Skidmarks> skidMarks = new List<Skidmarks>();


	public enum DriveTrain
	{
		NEUTRAL = 0,
		FORWARD = 1,
		REVERSE = 2
	}

	private DriveTrain drive;

	//----static
	private static AnimationCurve _torqueCurve;
	private static AnimationCurve _gearRatios;
	private static AnimationCurve _downForceCurve;
	private static AnimationCurve _stearCurve;
	private static AnimationCurve _breakCurve;

	public AudioClip engineNoise;

	AudioSource engineChannel = null;

	/// <summary>
	/// SaveCurves must have run first in this session, because CopyAnimation reads the keys of its
	/// source curve.
	/// </summary>
	[ContextMenu("Load")]
	public void LoadCurves()
	{
		torqueCurve = CopyAnimation(_torqueCurve);
		gearRatios = CopyAnimation(_gearRatios);
		downForceCurve = CopyAnimation(_downForceCurve);
		stearCurve = CopyAnimation(_stearCurve);
		breakCurve = CopyAnimation(_breakCurve);
	}

	[ContextMenu("Save")]
	public void SaveCurves()
	{
		_torqueCurve = CopyAnimation(torqueCurve);
		_gearRatios = CopyAnimation(gearRatios);
		_downForceCurve = CopyAnimation(downForceCurve);
		_stearCurve = CopyAnimation(stearCurve);
		_breakCurve = CopyAnimation(breakCurve);
	}

	/// <summary>
	/// Copies keys one by one into a new curve, so the instance field and the static field never
	/// share one curve object.
	/// </summary>
	AnimationCurve CopyAnimation(AnimationCurve original)
	{

		AnimationCurve dst = new AnimationCurve();

		for(int i =0; i < original.keys.Length; i++)
		{
			dst.AddKey(original.keys[i]);
		}

		return dst;
	}

	public void Start()
	{

		// Lowers the centre of mass by 0.3 units, which makes the body harder to roll.
		rigidbody.centerOfMass += new Vector3(0, -0.3f, 0);

		if(isPlayer && QualityManager.GetRating() >= CustomQualityLevel.MED)
		{
			AddSkidMarkGenerators();
		}
	

		if(engineNoise != null && isPlayer)
		{
			engineChannel = gameObject.AddComponent<AudioSource>();
			engineChannel.clip = engineNoise;
			engineChannel.loop = true;
			engineChannel.rolloffMode = AudioRolloffMode.Linear;
			engineChannel.Play();
		}
	}

	public virtual void LateUpdate()
	{
		velocity = transform.position - lastPosition;
		lastPosition = transform.position;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(rigidbody.worldCenterOfMass, new Vector3(0.1f, 0.1f, 0.1f));
	}

	/// <summary>
	/// Reverse gears are negative, so the direction is inverted in reverse. For example, FORWARD in
	/// gear 2 at 6600 RPM gives ShiftGear(1), which moves to gear 3, while REVERSE at the same RPM
	/// moves from -1 to -2.
	/// </summary>
	protected virtual void ShiftGears()
	{
		if(motorRPM >= shiftUpRPM)
		{
			ShiftGear((drive == DriveTrain.FORWARD) ? 1 : -1);
		}
		else if(motorRPM <= shiftDownRPM)
		{
			ShiftGear((drive == DriveTrain.FORWARD) ? -1 : 1);
		}
	}

	/// <summary>
	/// The valid range is taken from the first and last key times of gearRatios, so keys must sit
	/// at whole gear numbers. With keys at -1 through 5, a request for 6 is ignored.
	/// </summary>
	public virtual void ShiftGear(int direction)
	{
		int targetGear = gear + direction;

		int minGear = (int) gearRatios.keys[0].time;
		int maxGear = (int) gearRatios.keys[gearRatios.keys.Length -1].time;


		if(targetGear >= minGear && targetGear <= maxGear)
		{
			gear = targetGear;
		}
	}

	[ContextMenu("Add Skidmark Generators")]
	public void AddSkidMarkGenerators()
	{
		// Only powered wheels get a skid mark object. The objects are not parented to the car, so
		// OnDestroy removes them.
		foreach(CarWheelDef def in wheels)
		{
			if(!def.isPowered) continue;

			GameObject prefab = Resources.Load("Skidmarks") as GameObject;

			GameObject go = Instantiate(prefab) as GameObject;

			go.transform.position = Vector3.zero;

			Skidmarks script = go.GetComponent<Skidmarks>();

			script.wheel = def.wheel;

			skidMarks.Add(script);
		}
	}


	public void OnDestroy()
	{
		foreach(Skidmarks script in skidMarks)
		{
			// Skips objects that were already destroyed elsewhere.
			if(script)
			{
				Destroy(script.gameObject);
			}
		}
	}

	public virtual void FixedUpdate()
	{
		if(isPlayer)
		{
			autoFlip = true;
		}


		// I didn't do this bit, but its supposed to help it flip back upright...


		if(autoFlip)
		{
			// This is the cosine between the car's up and world up; below 0.4 (about 66°) the car
			// counts as tipped. For angle2, below 0.7 (about 46°) means the car faces well away
			// from world forward. Both checks also require speed under 0.5.
			float upAngle = Vector3.Dot(transform.up, Vector3.up);
		
			float angle2 = Vector3.Dot(transform.forward, Vector3.forward);
		
			if(upAngle < 0.4f && rigidbody.velocity.magnitude < 0.5f)
			{
				flipTime -= Time.deltaTime;
				if(flipTime < 0)
				{
					transform.up = Vector3.up;
					transform.position += Vector3.up;
					// The car is put upright at x 0 and height 0.5 and keeps its z.
					transform.position = new Vector3(0, 0.5f, transform.position.z);
				}
			}
			else if(angle2 < 0.7f && rigidbody.velocity.magnitude < 0.5f)
			{
				flipTime -= Time.deltaTime;
				if(flipTime < 0)
				{
					transform.up = Vector3.up;
					transform.position += Vector3.up;
					transform.position = new Vector3(0, 0.5f, transform.position.z);
				}
			}
			else
			{
				flipTime = 2.0f;
			}

		}

		drive = (acceleration <= 0.01f) ? DriveTrain.NEUTRAL : DriveTrain.FORWARD;
		
		if(Input.GetKey(KeyCode.Space) && isPlayer)
		{
			drive = DriveTrain.REVERSE;
		}

		// The local speed shadows the field. For example, 25 m/s with topSpeed 50 gives 0.5, which
		// sets the engine pitch to 2.
		float speed = rigidbody.velocity.magnitude / topSpeed;
		speed = (speed < 0) ? 0 : (speed > 1) ? 1 : speed;

		this.speed = speed;

		if(engineChannel != null)
		{
			engineChannel.pitch = 1 + speed * 2;
		}

		Vector3 targetPos = new Vector3(target.x, transform.position.y, target.z);

		// For example, a curve value of 0.5 with maxSteer 45 limits steering to ±22.5°.
		float finalSteer = stearCurve.Evaluate(speed) * maxSteer;

		float angle = Vector3.Angle(transform.forward, targetPos - transform.position);
		// Vector3.Angle is unsigned, so the dot product with the right vector gives the sign: a
		// target to the right is positive.
		angle = (Vector3.Dot(transform.right, targetPos - transform.position) > 0) ? angle : -angle;
		angle = Mathf.Clamp(angle, -finalSteer, finalSteer);

		bool grounded = true;

		float poweredWheelCount = 0;

		avarageWheelRPM = 0;


		foreach(CarWheelDef def in wheels)
		{
			// Grounded stays true only if every wheel touches ground. Steering is written only
			// then, so in the air the wheels keep their last angle.
			grounded = (!grounded) ? grounded : def.wheel.isGrounded;
			poweredWheelCount += (def.isPowered) ? 1 : 0;

			avarageWheelRPM += (def.isPowered) ? def.wheel.rpm : 0;
		}

		float gearRatio = gearRatios.Evaluate(this.gear);

		// avg
		avarageWheelRPM /= poweredWheelCount;



		// The average covers powered wheels only. Rolling backward is clamped to 0, so motorRPM
		// never drops below minRPM.
		avarageWheelRPM = (avarageWheelRPM < 0) ? 0 : avarageWheelRPM; 

		// For example, 300 wheel RPM × driveRatio 3.5 × gear ratio 2 plus 700 gives 2800 RPM.
		// Torque is then split evenly over the powered wheels.
		motorRPM = minRPM + avarageWheelRPM * driveRatio * gearRatio;
		totalMotorTorque = torqueCurve.Evaluate(motorRPM) * gearRatio * driveRatio * acceleration;
		totalMotorTorque /= poweredWheelCount;

		// This stays 0, so every wheel's brake torque is set to zero here.
		float finalBreaking = 0;

		foreach(CarWheelDef def in wheels)
		{
			if(def.isPowered)
			{
				def.wheel.motorTorque = totalMotorTorque;
			}

			if(def.isSteered && grounded)
			{
				def.wheel.steerAngle = angle;
			}

			def.wheel.brakeTorque = finalBreaking * def.breakMulti;

		}

		// nuetral
		if(drive == DriveTrain.NEUTRAL)
		{
		}
		else
		{
			if(this.automatic)
			{
				ShiftGears();
			}

			// Runs after auto-shifting, so forward driving is held at gear 1 or above and reverse
			// at gear -1 or below.
			if(drive == DriveTrain.FORWARD && gear < 1)
			{
				gear = 1;
			}

			if(drive == DriveTrain.REVERSE && gear > -1)
			{
				gear = -1;
			}
		}

		// rotate to position
		if(isPlayer)
		{
			// Player cars also turn the whole body toward the target at a rate of 2.8 × deltaTime
			// per step.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetPos - transform.position), Time.deltaTime * 2.8f);
		}
	}
}
