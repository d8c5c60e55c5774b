// Stand-in for Unity's Transform: a local position, rotation and scale under a parent, with world
// values computed through the chain of parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private Quaternion _localRotation = Quaternion.identity;

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = Normalized(value); }
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// The product of local scales ignores rotation, while Unity's lossyScale accounts for
			// rotated parents.
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPosition + _localRotation * Vector3.Scale(localScale, point);
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(_localRotation) * (inParent - localPosition);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		public void SetParent(Transform newParent)
		{
			if (newParent == _parent)
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			List<GameObject> wasActive = Hierarchy().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();

			if (_parent != null)
				_parent.children.Remove(this);
			_parent = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
				gameObject.SetScene(newParent.gameObject.scene);
			}

			position = worldPosition;
			rotation = worldRotation;
			Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			Engine.ActivationChanged(gameObject, wasActive);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			// Only direct children with the exact name match here; Unity's Find also accepts a
			// slash-separated path.
			return children.FirstOrDefault(c => c.name == name);
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		// This transform and all below it, depth first.
		internal IEnumerable<Transform> Hierarchy()
		{
			yield return this;
			foreach (Transform child in children.ToList())
			{
				foreach (Transform t in child.Hierarchy())
					yield return t;
			}
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		private static Quaternion Normalized(Quaternion q)
		{
			float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (length < 1e-6f)
				return Quaternion.identity;
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
	}
}
