using UnityEngine;
using System.Collections.Generic;

public partial class CM_CameraManager : CM_LevelObject
{
	#region AABB
		/// <summary>
		/// Calculates the axis aligned box (on the level plane, z = 0) holding the positions of all the CM_WeightedTarget
		/// in the list, and returns its center. With no target the box stays empty (min above max) and its center is the origin.
		/// </summary>
		private Vector3 CalcAABBTargetCenter(ref List<CM_WeightedTarget> arrTagets, out Vector3 vMin, out Vector3 vMax)
		{
			vMin = new Vector3(float.MaxValue,float.MaxValue,0.0f);
			vMax = new Vector3(float.MinValue,float.MinValue,0.0f);
			
			foreach ( CM_WeightedTarget rTarget in arrTagets ) {
				Vector3 vPosition = rTarget.Position;
				vPosition.z = 0.0f;
				CM_Utils.UpdateAABB(vPosition, ref vMin, ref vMax);
			}
			
			return (vMin + vMax) * 0.5f;
		}// !CalcAABBTargetCenter()
	#endregion
}
