// Working replacement of the UnityScript dynamic Array: a list of boxed values that grows when an index past its end is set.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		public Array(params object[] items)
		{
			InnerList.AddRange(items);
		}

		public int length
		{
			get { return InnerList.Count; }
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index)
					InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int Push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		public int push(object value)
		{
			return Push(value);
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
				result.SetValue(RuntimeServices.Coerce(InnerList[i], type), i);
			return result;
		}

		public static implicit operator Array(System.Array a)
		{
			if (a == null)
				return null;
			Array result = new Array();
			foreach (object item in a)
				result.InnerList.Add(item);
			return result;
		}

		public override string ToString()
		{
			return string.Join(",", InnerList.ToArray());
		}
	}
}
