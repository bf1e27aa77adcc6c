// Stand-ins for the plug-ins the scripts use: iTween (tweens of a position), SWS (Simple Waypoint
// System: PathManager, splineMove), RCC (Realistic Car Controller: settings, the car controller
// without driving physics, mobile buttons, getting out of the car), bl_MiniMap (target and items)
// and DigitalOpus Mesh Baker's ShaderTextureProperty (an empty type).
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>Moves an object's position on x/y to or from the given values over "time" seconds, then sends "oncomplete".</summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Move(target, args, false);
    public static void MoveFrom(GameObject target, Hashtable args) => Move(target, args, true);

    static void Move(GameObject target, Hashtable args, bool fromGiven)
    {
        var here = target.transform.position;
        var given = new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : here.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : here.y, here.z);
        var tween = target.AddComponent<iTween>();
        tween.from = fromGiven ? given : here;
        tween.to = fromGiven ? here : given;
        tween.time = Convert.ToSingle(args["time"]);
        tween.oncomplete = args["oncomplete"] as string;
        target.transform.position = tween.from;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = Math.Min(1, elapsed / time);
        transform.position = from + (to - from) * done;
        if (done < 1) return;
        Destroy(this);
        if (oncomplete != null) gameObject.SendMessage(oncomplete);
    }
}

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    /// <summary>Walks its path at speed while enabled (from the last waypoint back when reverse) and calls
    /// the events the scene hooked on each waypoint it reaches.</summary>
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5;
        public int startPoint;
        public bool reverse;
        /// <summary>Starts moving at Start, a scene setting.</summary>
        public bool onStart;
        public UnityEvent[] events = new UnityEvent[0];
        int next = -1;
        float paused;

        void Start() { if (onStart) StartMove(); }

        public void SetPath(PathManager path)
        {
            pathContainer = path;
            StartMove();
        }

        public void StartMove()
        {
            int first = reverse ? pathContainer.waypoints.Length - 1 : startPoint;
            transform.position = pathContainer.waypoints[first].position;
            next = first + (reverse ? -1 : 1);
            paused = 0;
        }

        /// <summary>0 pauses until Resume.</summary>
        public void Pause(float seconds) => paused = seconds > 0 ? seconds : float.MaxValue;
        public void Resume() => paused = 0;

        void Update()
        {
            if (paused > 0) { paused -= Time.deltaTime; return; }
            if (next < 0 || next >= pathContainer.waypoints.Length) return;
            var way = pathContainer.waypoints[next].position - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude > step) { transform.position += way * (step / way.magnitude); return; }
            transform.position = pathContainer.waypoints[next].position;
            int reached = next;
            next += reverse ? -1 : 1;
            if (reached < events.Length) events[reached]?.Invoke();
        }
    }
}

public class RCC_Settings
{
    public enum ControllerType { Keyboard, Mobile }
    public static RCC_Settings instance = new RCC_Settings();
    public static RCC_Settings Instance => instance;
    /// <summary>Mobile, as this mobile game ships it.</summary>
    public ControllerType controllerType = ControllerType.Mobile;
    public bool useSteeringWheelForSteering, useAccelerometerForSteering;
}

/// <summary>The bus's controller, without driving physics: the host moves the bus only while it is enabled.</summary>
public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_MobileButtons : MonoBehaviour
{
    public bool handBrake;
    public void handBrakePressed() => handBrake = true;
    public void handBrakeReleased() => handBrake = false;
}

/// <summary>On the driver, who waits inactive in the bus: GetOut brings the driver out.</summary>
public class RCC_EnterExitCar : MonoBehaviour
{
    public bool opened, temp;
    public void GetOut()
    {
        gameObject.SetActive(true);
        opened = true;
        Debug.Log("The driver gets out");
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject Target;
    public void SetTarget(GameObject target) => Target = target;
}

/// <summary>An object's icon on the minimap; DestroyItem takes it away.</summary>
public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool inmediate) => Destroy(this);
}

namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty { }
}
