/*
 * Two mutable holder classes, each wrapping a single bool or string, so one value can be passed
 * around and changed through a shared reference.
 */
namespace ParameterTool.Funktionalität
{
    public class BoolWrapper
    {
        public bool Value { get; set; }

        public BoolWrapper(bool value)
        {
            Value = value;
        }
    }

    public class StringWrapper
    {
        public string _str { get; set; }

        public StringWrapper(string str)
        {
            _str = str;
        }
    }
}
