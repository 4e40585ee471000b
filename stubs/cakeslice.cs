// Stand-in for cakeslice.Outline, an outline render effect: with no renderer it is an empty component.
namespace cakeslice
{
	public class Outline : UnityEngine.MonoBehaviour { }
}
