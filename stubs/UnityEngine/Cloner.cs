// Stand-in for Unity's Instantiate: copies a GameObject's whole hierarchy with its components and the
// values Unity would serialize (public fields of scripts; the engine components' own state), points
// references inside the copy at the copy, then wakes the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Only GameObjects and components pass this cast; Unity's Instantiate also clones
			// other objects such as ScriptableObjects.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Engine.Build(() =>
			{
				copy = CopyTree(source, null, map);
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
				copy.transform.localScale = source.transform.lossyScale;
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
				{
					Component from = pair.Key as Component;
					if (from != null && !(from is Transform))
						CopyFields(from, (Component)pair.Value, map);
				}
			});
			if (original is Component)
				return map[original];
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The copy keeps the exact name; Unity's Instantiate adds "(Clone)" to the root copy's
			// name.
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.SetParent(parent);
				copy.transform.localPosition = source.transform.localPosition;
				copy.transform.localRotation = source.transform.localRotation;
				copy.transform.localScale = source.transform.localScale;
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Non-public script fields are never copied, while Unity also copies private
					// fields marked SerializeField.
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || (script && !field.IsPublic) || t == typeof(MonoBehaviour))
						continue;
					if (!Serializable(field.FieldType))
						continue;
					field.SetValue(to, CopyValue(field.GetValue(from), map));
				}
			}
			Behaviour behaviour = from as Behaviour;
			if (behaviour != null)
				((Behaviour)to).enabled = behaviour.enabled;
		}

		private static bool Serializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(type.GetGenericArguments()[0]);
			if (type.IsValueType)
				return true;
			return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(CopyValue(array.GetValue(i), map), i);
				return result;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList result = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					result.Add(CopyValue(item, map));
				return result;
			}
			object copy = Activator.CreateInstance(type, true);
			// Only public fields of a nested serializable object are copied; Unity also copies its
			// private fields marked SerializeField.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!field.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(field.FieldType))
					field.SetValue(copy, CopyValue(field.GetValue(value), map));
			}
			return copy;
		}
	}
}
