// Stands in for Unity's Android Java bridge: AndroidJavaObject and AndroidJavaClass hand each call to
// StandIn.AndroidSide with the Java class name, instead of going through JNI.
using System;
using StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string mClassName;

        // The constructor arguments go nowhere: no class the launcher builds takes any.
        public AndroidJavaObject(string className, params object[] args)
        {
            mClassName = className;
        }

        /// <summary>
        /// Only AndroidJavaObject fields are read (UnityPlayer.currentActivity): the answer is an object whose class
        /// is named "class.field". Off Android this throws, as there is no UnityPlayer; ConnectAndroid and the bridges
        /// meet that in their constructors.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                throw new PlatformNotSupportedException("no Java class " + mClassName + " on " + Application.platform);
            }
            if (typeof(FieldType).IsAssignableFrom(typeof(AndroidJavaObject)))
            {
                return (FieldType)(object)new AndroidJavaObject(mClassName + "." + fieldName);
            }
            return default;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)AndroidSide.Call(mClassName, methodName, args, typeof(ReturnType));
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidSide.Call(mClassName, methodName, args, typeof(void));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
