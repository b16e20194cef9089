/*
 * Holds shared tuning values for building, vehicle physics, input timing, ads and external pages.
 */
using UnityEngine;

public static class Consts {
	public const float AdsMinDelay = 60 * 2;	//SECONDS
	
	public const string FlurryApiKey = "FLURRY_API_KEY";	
	public const string UnityProjectId = "UNITY_PROJECT_ID";

	/// <summary>
	/// Block uses a quarter of this value, 0.125, as its face threshold.
	/// </summary>
	public const float BlockSize = 0.5f;
	/// <summary>
	/// Reach of each BuildController raycast.
	/// </summary>
	public const float RayLength = 8f;
	public const float BlockMass = 1f;
	public const float WheelMass = 9f;
	public const float BigWheelMass = 40f;
	public const float JetThrustMultiplier = 70;

	public const string GameLevelName = "Demo 1";
    
	public static readonly Color EngineLineColor = new Color(0.952f, 0.733f, 0.137f);
	public static readonly Color DriverSeatLineColor = new Color(0.137f, 0.952f, 0.462f);

	/// <summary>
	/// CarController ramps speed at twice this rate (8 per second) while throttle or brake is held,
	/// and at this rate (4) while coasting.
	/// </summary>
	public const float EngineGasChangeSpeed = 4;
	/// <summary>
	/// Written to the seat as +30 for left and -30 for right.
	/// </summary>
	public const float SeatRotateAngle = 30f;

    /// <summary>
    /// With zero spring, this drive pushes only toward a target velocity, not a target rotation.
    /// </summary>
    public static readonly JointDrive EngineOnDrive = new JointDrive {
        maximumForce = 200,
        positionDamper = 200,
        positionSpring = 0
    };

    /// <summary>
    /// Same shape, but with force and damping of 1 the joint barely resists.
    /// </summary>
    public static readonly JointDrive EngineNeutralDrive = new JointDrive {
        maximumForce = 1,
        positionDamper = 1,
        positionSpring = 0
    };

    /// <summary>
    /// The strong spring pulls the joint toward a target rotation, such as the one
    /// SetBearingRotation sets.
    /// </summary>
    public static readonly JointDrive ControlledBySeatDrive = new JointDrive {
        maximumForce = 500f,
        positionDamper = 500f,
        positionSpring = 10000f,
    };
    
    public static readonly float HammerForce = 1000f;
	public static readonly float DoubleClickInterval = 0.5f;

	public const string YoutubeChannelUrl = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";
	public const string VkGroupUrl = "https://vk.com/examplestudio";
	public const string TwitterUrl = "https://twitter.com/ExampleStudio";
}
