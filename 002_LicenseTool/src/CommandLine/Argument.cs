/*
 * Holds one command-line switch: its name, whether the next argument is its value, and what Parser
 * records for it.
 */
namespace LicenseTool.CommandLine
{
    class Argument
    {
        public Argument(string name, bool requiresValue = false)
        {
            Name = name;
            RequiresValue = requiresValue;
        }

        public string Name { get; }

        public bool RequiresValue { get; }

        public bool Specified { get; set; }

        public string Value { get; set; }
    }
}
