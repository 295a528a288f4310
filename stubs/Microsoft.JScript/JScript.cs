/*
 * Stand-in for the .NET Framework's Microsoft.JScript, which Mono lacks: only the two members that
 * UDPUtil.expressionValue calls, handing the evaluation on to the JavaScript interpreter Jint.
 */
using Jint;

namespace Microsoft.JScript.Vsa
{
    public class VsaEngine
    {
        internal readonly Engine Engine = new Engine();

        public static VsaEngine CreateEngine()
        {
            return new VsaEngine();
        }
    }
}

namespace Microsoft.JScript
{
    public class Eval
    {
        public static object JScriptEvaluate(object source, Vsa.VsaEngine engine)
        {
            return engine.Engine.Evaluate(source.ToString()).ToObject();
        }
    }
}
