// Stand-in for iTween, the tween library: a component on the target that takes its position, rotation or scale
// from where it is to the given value over `time`, then removes itself, or goes back and forth (looptype pingPong).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string property;
	Vector3 from, to;
	float time = 1, elapsed;
	string easetype;
	bool pingPong, islocal, ignoretimescale;

	public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, "position");
	public static void RotateTo(GameObject target, Hashtable args) => Add(target, args, "rotation");
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, args, "scale");

	static void Add(GameObject target, Hashtable args, string property)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.property = property;
		tween.to = (Vector3)args[property];
		tween.time = args["time"] is float t ? t : 1;
		tween.easetype = (string)args["easetype"];
		// Only the string pingPong loops here, and loop plays once; iTween also repeats on loop
		// and takes its LoopType enum.
		tween.pingPong = (string)args["looptype"] == "pingPong";
		tween.islocal = args["islocal"] is true;
		tween.ignoretimescale = args["ignoretimescale"] is true;
		tween.from = tween.value;
	}

	Vector3 value
	{
		get => property == "scale" ? transform.localScale : property == "rotation" ? (islocal ? transform.localEulerAngles : transform.eulerAngles) : islocal ? transform.localPosition : transform.position;
		set
		{
			if (property == "scale") transform.localScale = value;
			else if (property == "rotation" && islocal) transform.localEulerAngles = value;
			else if (property == "rotation") transform.eulerAngles = value;
			else if (islocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	public virtual void Update()
	{
		elapsed += ignoretimescale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = elapsed / time;
		if (pingPong) t = 1 - System.MathF.Abs(t % 2 - 1);
		else if (t >= 1)
		{
			value = to;
			Destroy(this);
			return;
		}
		value = Vector3.Lerp(from, to, Ease(t));
	}

	float Ease(float t)
	{
		// Easing names other than these three, linear among them, fall to easeOutExpo here; iTween
		// handles them as named.
		switch (easetype)
		{
			case "easeInOutSine": return (1 - System.MathF.Cos(System.MathF.PI * t)) / 2;
			case "easeOutBack": return 1 + 2.70158f * System.MathF.Pow(t - 1, 3) + 1.70158f * System.MathF.Pow(t - 1, 2);
			case "easeOutBounce":
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
				if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
				return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
			default: return 1 - System.MathF.Pow(2, -10 * t); // easeOutExpo
		}
	}
}
