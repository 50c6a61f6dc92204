using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Backend.Tests
{
    // A fake of an interface: records each call (method name and arguments; an indexer is get_Item) and
    // answers through Answer, else from Returns by method name; value types left unanswered get their defaults.
    public class Fake : RealProxy
    {
        public readonly List<Tuple<string, object[]>> Calls = new List<Tuple<string, object[]>>();
        public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();
        public Func<string, object[], object> Answer;
        public readonly Type Type;
        public Fake(Type type) : base(type) { Type = type; }
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add(Tuple.Create(call.MethodName, call.Args));
            var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
            var ret = Answer != null ? Answer(call.MethodName, call.Args) : Returns.TryGetValue(call.MethodName, out var r) ? r : null;
            if (ret == null && returnType.IsValueType && returnType != typeof(void))
                ret = Activator.CreateInstance(returnType);
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }

    public class Fake<T> : Fake
    {
        public Fake() : base(typeof(T)) { }
        public T Object => (T)GetTransparentProxy();
        public static T Of(Func<string, object[], object> answer) => new Fake<T> { Answer = answer }.Object;
    }
}
