// Stand-in for MoonSharp: the package's internal ByteCode and BuildTimeScope, as empty placeholders.
namespace MoonSharp.Interpreter.Execution.VM { public class ByteCode { } }
namespace MoonSharp.Interpreter.Execution { public class BuildTimeScope { } }
