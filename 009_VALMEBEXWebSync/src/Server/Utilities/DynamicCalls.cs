using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace VALMEBEX.WebSync.Utilities
{
    /// <summary>
    /// Calls a method through a compiled delegate rather than MethodInfo.Invoke.
    /// </summary>
    public delegate object FastInvokeHandler(object target, object[] parameters);

    public static class DynamicCalls
    {
        /// <summary>
        /// Compiles a delegate that casts the target and each parameter to the method's types and
        /// calls it; a void method gives null. Exceptions reach the caller unwrapped.
        /// </summary>
        public static FastInvokeHandler GetMethodInvoker(MethodInfo methodInfo)
        {
            ParameterExpression target = Expression.Parameter(typeof(object), "target");
            ParameterExpression parameters = Expression.Parameter(typeof(object[]), "parameters");

            Expression[] arguments = methodInfo.GetParameters().Select((p, i) =>
                (Expression)Expression.Convert(Expression.ArrayIndex(parameters, Expression.Constant(i)), p.ParameterType)).ToArray();

            Expression call = Expression.Call(methodInfo.IsStatic ? null : Expression.Convert(target, methodInfo.DeclaringType), methodInfo, arguments);
            Expression body = methodInfo.ReturnType == typeof(void)
                ? (Expression)Expression.Block(call, Expression.Constant(null))
                : Expression.Convert(call, typeof(object));

            return Expression.Lambda<FastInvokeHandler>(body, target, parameters).Compile();
        }
    }
}
