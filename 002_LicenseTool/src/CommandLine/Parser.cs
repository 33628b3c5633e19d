/*
 * Marks each switch whose name exactly and case-sensitively equals an entry in args; entries with
 * no matching switch are ignored.
 */
using System.Linq;

namespace LicenseTool.CommandLine
{
    class Parser
    {
        public static void Parse(string[] args, params Argument[] arguments)
        {
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                var argument = arguments.FirstOrDefault(x => x.Name == arg);
                if (argument != null)
                {
                    argument.Specified = true;
                    // A value switch takes the next entry even if it is another switch. For
                    // example, {"-productkey", "-activate"} sets the value to "-activate", which
                    // is then skipped and never marked.
                    if (argument.RequiresValue && (i < args.Length - 1))
                    {
                        argument.Value = args[++i];
                    }
                }
            }
        }
    }
}
