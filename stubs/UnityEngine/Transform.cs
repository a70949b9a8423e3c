// Stand-in for the Unity engine's Transform: not Unity's code. Left-handed, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		internal Transform parentTrans;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Multiplies the local scales up the parent chain axis by axis and leaves rotations out,
		/// so under a turned parent with uneven scale it can differ from Unity's lossyScale, which
		/// Unity takes from the whole world matrix.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTrans, null) ? localScale : Vector3.scale(parentTrans.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(parentTrans, null))
				{
					return localPosition;
				}
				return parentTrans.position + parentTrans.rotation * Vector3.scale(parentTrans.lossyScale, localPosition);
			}
			set
			{
				if (ReferenceEquals(parentTrans, null))
				{
					localPosition = value;
					return;
				}
				Vector3 local = Quaternion.Inverse(parentTrans.rotation) * (value - parentTrans.position);
				Vector3 s = parentTrans.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTrans, null) ? localRotation : parentTrans.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentTrans, null) ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		/// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTrans; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (!ReferenceEquals(parentTrans, null))
				{
					parentTrans.children.Remove(this);
				}
				parentTrans = value;
				if (!ReferenceEquals(value, null))
				{
					value.children.Add(this);
				}
				position = pos;
				rotation = rot;
			}
		}

		public Transform root
		{
			get { return ReferenceEquals(parentTrans, null) ? this : parentTrans.root; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// Finds a child by name or path ("A/B"), active or not.
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// Moves along the object's own axes.
		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRotation = localRotation * Quaternion.Euler(eulers);
			}
			else
			{
				rotation = Quaternion.Euler(eulers) * rotation;
			}
		}
	}
}
