// Stand-in for Unity's Input System package: the value that PlayerInput hands to an On<Action>
// message.
namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        readonly object value;
        public InputValue(object value) { this.value = value; }
        public TValue Get<TValue>() where TValue : struct => value is TValue v ? v : default;
    }
}
