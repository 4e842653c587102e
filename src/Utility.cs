/*
 * Provides a generic swap and reflection-based calls to public static methods found by class name
 * in the executing assembly. A missing class or method is logged as a warning instead of throwing.
 */
using UnityEngine;
using System.Reflection;

public static class Utility {
  public static void Swap<T> (ref T a, ref T b)
  {
    T c = a;
    a = b;
    b = c;
  }

  /// <summary>
  /// Returns the invoked method's result cast to T. Returns null when the name is empty, when the
  /// class or method is missing, or when the result isn't a T. The class name must be
  /// namespace-qualified, because Assembly.GetType looks up full type names.
  /// </summary>
  public static T CallCreateMethod<T> (string className, string methodName = "Create", object[] parameters = null) where T : class
  {
    if (!string.IsNullOrEmpty(className)) {
      var type = Assembly.GetExecutingAssembly().GetType(className);
      if (type != null) {
        MethodInfo method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);
        if (method != null) {
          return method.Invoke(null, parameters) as T;
        }
        else {
          Debug.LogWarning ("Create error: No public static method " + methodName + " found in " + className);
        }
      }
      else {
        Debug.LogWarning ("Create error: No class " + className + " found");
      }
    }
    return null;
  }

  /// <summary>
  /// Uses the same lookup as CallCreateMethod, but invokes with no arguments and discards the
  /// result, so the target method must take no parameters.
  /// </summary>
  public static void CallInitMethod (string className, string methodName = "Init")
  {
    if (!string.IsNullOrEmpty(className)) {
      var type = Assembly.GetExecutingAssembly().GetType(className);
      if (type != null) {
        MethodInfo method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);
        if (method != null) {
	  method.Invoke(null, null);
        }
        else {
          Debug.LogWarning ("Init error: No public static method " + methodName + " found in " + className);
        }
      }
      else {
        Debug.LogWarning ("Init error: No class " + className + " found");
      }
    }
  }
}
