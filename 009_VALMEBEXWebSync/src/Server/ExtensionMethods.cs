/*
 * Compares reflected methods by their properties, which ClientManager uses to keep one
 * registration per script modifier method.
 */
namespace VALMEBEX.WebSync.Server
{
  using System.Reflection;
  using System.Web;

  internal static class ExtensionMethods
  {
    /// <summary>
    /// Equivalent when declaring type, name, return type, module, metadata token, method handle and
    /// each listed access and modifier flag agree, so two separate MethodInfo instances for one
    /// method compare equal where reference equality may not.
    /// </summary>
    public static bool IsEquivalent(this MethodInfo mi, MethodInfo methodInfo)
    {
      return mi.DeclaringType == methodInfo.DeclaringType &&
        mi.Attributes == methodInfo.Attributes &&
        mi.CallingConvention == methodInfo.CallingConvention &&
        mi.ContainsGenericParameters == methodInfo.ContainsGenericParameters &&
        mi.DeclaringType == methodInfo.DeclaringType &&
        mi.IsAbstract == methodInfo.IsAbstract &&
        mi.IsAssembly == methodInfo.IsAssembly &&
        mi.IsConstructor == methodInfo.IsConstructor &&
        mi.IsFamily == methodInfo.IsFamily &&
        mi.IsFamilyAndAssembly == methodInfo.IsFamilyAndAssembly &&
        mi.IsFamilyOrAssembly == methodInfo.IsFamilyOrAssembly &&
        mi.IsFinal == methodInfo.IsFinal &&
        mi.IsGenericMethod == methodInfo.IsGenericMethod &&
        mi.IsGenericMethodDefinition == methodInfo.IsGenericMethodDefinition &&
        mi.IsHideBySig == methodInfo.IsHideBySig &&
        mi.IsPrivate == methodInfo.IsPrivate &&
        mi.IsPublic == methodInfo.IsPublic &&
        mi.IsSpecialName == methodInfo.IsSpecialName &&
        mi.IsStatic == methodInfo.IsStatic &&
        mi.IsVirtual == methodInfo.IsVirtual &&
        mi.MemberType == methodInfo.MemberType &&
        mi.MetadataToken == methodInfo.MetadataToken &&
        mi.MethodHandle == methodInfo.MethodHandle &&
        mi.Module == methodInfo.Module &&
        mi.Name == methodInfo.Name &&
        mi.ReturnType == methodInfo.ReturnType;
    }
  }
}
