// Stand-in for Unity's Android bridge: objects keep the calls made on them, java.io.File.exists
// answers from the real file, and startActivity prints the intent it would start.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AndroidJavaObject
{
    protected string className;
    private object[] args;
    private List<string> calls = new List<string>();

    public AndroidJavaObject(string className, params object[] args)
    {
        this.className = className;
        this.args = args;
    }

    public T Call<T>(string methodName, params object[] args)
    {
        if (className == "java.io.File" && methodName == "exists")
        {
            return (T)(object)File.Exists((string)this.args[0]);
        }
        calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        return (T)(object)this;
    }

    public void Call(string methodName, params object[] args)
    {
        Debug.Log(methodName + ": " + string.Join(", ", args));
    }

    public override string ToString()
    {
        return className + "(" + string.Join(", ", args) + ")" + (calls.Count > 0 ? " " + string.Join(" ", calls) : "");
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className)
    {
    }

    public T GetStatic<T>(string fieldName)
    {
        if (typeof(T) == typeof(string))
        {
            return (T)(object)(className + "." + fieldName);
        }
        return (T)(object)new AndroidJavaObject(className + "." + fieldName);
    }

    public T CallStatic<T>(string methodName, params object[] args)
    {
        return (T)(object)new AndroidJavaObject(className + "." + methodName, args);
    }
}
