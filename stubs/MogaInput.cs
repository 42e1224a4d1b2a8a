// Stand-in for the Moga pad SDK: its input component, which does nothing without a pad.
public class MogaInput : UnityEngine.MonoBehaviour
{
}
