// Working replacement of the Boo runtime calls that converted scripts make: reflective property access, coercion and dynamic operators on boxed values.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo member = FindMember(target, name);
			FieldInfo field = member as FieldInfo;
			if (field != null)
				field.SetValue(target, Coerce(value, field.FieldType));
			else
			{
				PropertyInfo property = (PropertyInfo)member;
				property.SetValue(target, Coerce(value, property.PropertyType));
			}
			return value;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			// Only IConvertible values going to a primitive, string or decimal convert here; Boo's
			// Coerce also applies implicit conversion operators.
			if (value is IConvertible && (toType.IsPrimitive || toType == typeof(string) || toType == typeof(decimal)))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs)
				return true;
			if (lhs == null || rhs == null)
				return false;
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			double a = Convert.ToDouble(lhs, CultureInfo.InvariantCulture);
			double b = Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			// Only subtraction and greater-than are handled here, and any other operator name
			// throws NotSupportedException; Boo's runtime also dispatches the other arithmetic and
			// comparison operators.
			switch (operatorName)
			{
				case "op_Subtraction":
					return Convert.ChangeType(a - b, ResultType(lhs, rhs), CultureInfo.InvariantCulture);
				case "op_GreaterThan":
					return a > b;
			}
			throw new NotSupportedException("Operator " + operatorName + " on " + lhs.GetType() + " and " + rhs.GetType());
		}

		public static bool op_Equality(System.Array lhs, System.Array rhs)
		{
			if (lhs == rhs)
				return true;
			if (lhs == null || rhs == null || lhs.Length != rhs.Length)
				return false;
			for (int i = 0; i < lhs.Length; i++)
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i)))
					return false;
			return true;
		}

		public static bool ToBool(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			if (IsNumber(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			if (value is string)
				return ((string)value).Length > 0;
			return true;
		}

		public static bool UnboxBoolean(object value)
		{
			return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		// The public field or property of that name, instance or static, looked up from the
		// object's own class towards its bases (so a member hidden with `new` resolves to the nearest).
		internal static MemberInfo FindMember(object target, string name)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, flags);
				if (field != null)
					return field;
				PropertyInfo property = type.GetProperty(name, flags);
				if (property != null)
					return property;
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		private static bool IsNumber(object value)
		{
			TypeCode code = Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		// Numeric promotion: double beats float beats long beats int.
		private static Type ResultType(object lhs, object rhs)
		{
			Type[] order = { typeof(double), typeof(float), typeof(long) };
			foreach (Type type in order)
				if (lhs.GetType() == type || rhs.GetType() == type)
					return type;
			return typeof(int);
		}
	}
}
