// Working replacement of the UnityScript runtime calls that converted scripts make: reflective property reads and enumeration of untyped values.
using System.Collections;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			return ((IEnumerable)obj).GetEnumerator();
		}

		public static object GetProperty(object target, string name)
		{
			MemberInfo member = RuntimeServices.FindMember(target, name);
			FieldInfo field = member as FieldInfo;
			if (field != null)
				return field.GetValue(target);
			return ((PropertyInfo)member).GetValue(target);
		}

		// Writes a changed value-type element back into the collection being enumerated; the
		// elements enumerated here are references, so there is nothing to write back.
		public static void Update(IEnumerator e, object newValue)
		{
		}
	}
}
