/*
 * Reads the kinematic variables of a post-processor file, line by line, into a Kin5AxisData
 * record, and converts between rotary-axis direction vectors and their principal planes.
 * Get5AxisDataFromPui builds one regular expression from the key constants. As matching lines
 * arrive it fills the machine type, the pivot distance and two RotaryAxis values. Only after the
 * section is read does it derive each axis plane from its assembled vector, using
 * GetPlaneFromVector, which is the inverse of GetVectorFromPlane.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
	public class Kin5AxisHelper
	{
		#region Const
		/// <summary>
		/// Each key is a variable name as it appears after the dollar sign in a quoted line; the
		/// suffixes (0), (1) and (2) select the x, y and z components.
		/// </summary>
		public const string KEY_mom_kin_machine_type = "mom_kin_machine_type";
		public const string KEY_mom_kin_pivot_gauge_offset = "mom_kin_pivot_gauge_offset";
		public const string KEY_mom_kin_4th_axis_center_offset_x = "mom_kin_4th_axis_center_offset(0)";
		public const string KEY_mom_kin_4th_axis_center_offset_y = "mom_kin_4th_axis_center_offset(1)";
		public const string KEY_mom_kin_4th_axis_center_offset_z = "mom_kin_4th_axis_center_offset(2)";
		public const string KEY_mom_kin_4th_axis_leader = "mom_kin_4th_axis_leader";
		public const string KEY_mom_kin_4th_axis_rotation = "mom_kin_4th_axis_rotation";
		public const string KEY_mom_kin_4th_axis_type = "mom_kin_4th_axis_type";
		public const string KEY_mom_kin_4th_axis_vector_x = "mom_kin_4th_axis_vector(0)";
		public const string KEY_mom_kin_4th_axis_vector_y = "mom_kin_4th_axis_vector(1)";
		public const string KEY_mom_kin_4th_axis_vector_z = "mom_kin_4th_axis_vector(2)";
		public const string KEY_mom_kin_5th_axis_center_offset_x = "mom_kin_5th_axis_center_offset(0)";
		public const string KEY_mom_kin_5th_axis_center_offset_y = "mom_kin_5th_axis_center_offset(1)";
		public const string KEY_mom_kin_5th_axis_center_offset_z = "mom_kin_5th_axis_center_offset(2)";
		public const string KEY_mom_kin_5th_axis_leader = "mom_kin_5th_axis_leader";
		public const string KEY_mom_kin_5th_axis_rotation = "mom_kin_5th_axis_rotation";
		public const string KEY_mom_kin_5th_axis_type = "mom_kin_5th_axis_type";
		public const string KEY_mom_kin_5th_axis_vector_x = "mom_kin_5th_axis_vector(0)";
		public const string KEY_mom_kin_5th_axis_vector_y = "mom_kin_5th_axis_vector(1)";
		public const string KEY_mom_kin_5th_axis_vector_z = "mom_kin_5th_axis_vector(2)";
		#endregion
		
		#region static methods
		/// <summary>
		/// Returns the unit normal of a principal plane: XY gives (0,0,1), YZ gives (1,0,0) and ZX
		/// gives (0,1,0). OTHER and any unlisted value throw, because no single vector stands for
		/// them.
		/// </summary>
		public static Vector3 GetVectorFromPlane(Kin5AxisCNCM.RotoaryAxisPlane plane)
		{
			Vector3 v = Vector3.ZeroVector;
			switch (plane) {
				case Kin5AxisCNCM.RotoaryAxisPlane.XY:
					v.z=1;v.x=0;v.y=0;
					break;
				case Kin5AxisCNCM.RotoaryAxisPlane.YZ:
					v.x=1;v.y=0;v.z=0;
					break;
				case Kin5AxisCNCM.RotoaryAxisPlane.ZX:
					v.y=1;v.z=0;v.x=0;
					break;
				case Kin5AxisCNCM.RotoaryAxisPlane.OTHER:
					throw new System.Exception("Invalid RotoaryAxisPlane");
				default:
					throw new System.Exception("Invalid RotoaryAxisPlane");
			}
			return v;
		}
		
		/// <summary>
		/// Compares components exactly, so only the exact unit vectors from GetVectorFromPlane
		/// match; (0,0,-1) or (0,0,0.9999) yield OTHER.
		/// </summary>
		public static Kin5AxisCNCM.RotoaryAxisPlane GetPlaneFromVector(Vector3 v)
		{
			Kin5AxisCNCM.RotoaryAxisPlane p = Kin5AxisCNCM.RotoaryAxisPlane.OTHER;
			if (v.x ==0&&v.y==0&&v.z==1) {
				p = Kin5AxisCNCM.RotoaryAxisPlane.XY;
			} else if (v.x ==1&&v.y==0&&v.z==0) {
				p = Kin5AxisCNCM.RotoaryAxisPlane.YZ;
			} else if (v.x ==0&&v.y==1&&v.z==0) {
				p = Kin5AxisCNCM.RotoaryAxisPlane.ZX;
			}
			return p;
		}
		/// <summary>
		/// Returns true only when the file is read without an exception. On any failure, such as a
		/// missing file or an unparsable number, it returns false; data keeps the fields set so
		/// far, but Axis4 and Axis5 are never assigned. Keys absent from the file leave the
		/// defaults of the new objects.
		/// </summary>
		public static bool Get5AxisDataFromPui(string puiFile, out Kin5AxisCNCM.Kin5AxisData data)
		{
			bool ret = false;
			Kin5AxisCNCM.RotaryAxis axis4;
			axis4 = new Kin5AxisCNCM.RotaryAxis();
			Kin5AxisCNCM.RotaryAxis axis5;
			axis5 = new Kin5AxisCNCM.RotaryAxis();
			data = new Kin5AxisCNCM.Kin5AxisData();
			
			string[] keysInPui =
			{
				KEY_mom_kin_machine_type, KEY_mom_kin_pivot_gauge_offset, KEY_mom_kin_4th_axis_center_offset_x, KEY_mom_kin_4th_axis_center_offset_y, KEY_mom_kin_4th_axis_center_offset_z,KEY_mom_kin_4th_axis_leader, KEY_mom_kin_4th_axis_rotation, KEY_mom_kin_4th_axis_type,
				 KEY_mom_kin_4th_axis_vector_x, KEY_mom_kin_4th_axis_vector_y, KEY_mom_kin_4th_axis_vector_z,
                 KEY_mom_kin_5th_axis_center_offset_x, KEY_mom_kin_5th_axis_center_offset_y, KEY_mom_kin_5th_axis_center_offset_z, KEY_mom_kin_5th_axis_leader, KEY_mom_kin_5th_axis_rotation, KEY_mom_kin_5th_axis_type,
                 KEY_mom_kin_5th_axis_vector_x,KEY_mom_kin_5th_axis_vector_y, KEY_mom_kin_5th_axis_vector_z
                 };
			
			// The end marker stops reading, so keyword lines after the kinematic section are
			// ignored.
			System.Text.RegularExpressions.Regex regexTestEnd = new Regex(@"^\s*#+\s*KINEMATIC VARIABLES END", RegexOptions.Compiled);
			System.Text.RegularExpressions.Regex regexTestComment = new Regex(@"^\s*#", RegexOptions.Compiled);
			
			// Key names contain parentheses, which a regex would treat as groups. Escaping turns
			// "mom_kin_4th_axis_vector(0)" into "mom_kin_4th_axis_vector\(0\)", so it matches
			// literally and group 1 captures the plain name the switch compares against.
			for (int i=0; i<keysInPui.Length; i++) {
				keysInPui[i] = keysInPui[i].Replace("(","\\(");
				keysInPui[i] = keysInPui[i].Replace(")","\\)");
			}
			string keys = string.Join("|", keysInPui);
			// The whole line must be two quoted tokens, the first a dollar sign plus one key;
			// group 2 needs at least one character, so val is never empty.
			System.Text.RegularExpressions.Regex regexMatchKeyword = new Regex(string.Format(@"^\s*""\$({0})""\s+""(.+)""\s*$",keys), RegexOptions.Compiled);
			StreamReader sr = null;
			try {
				sr = new StreamReader(puiFile);
				while (!sr.EndOfStream) {
					string lstr = sr.ReadLine();
					System.Text.RegularExpressions.Match mat;
					// #KINEMATIC VARIABLES END
					if (regexTestEnd.IsMatch(lstr)) {
						break;
					}
					//# comments
					if (regexTestComment.IsMatch(lstr)) {
						continue;
					}
					//"$mom_kin_machine_type" "5_axis_dual_table"
					mat = regexMatchKeyword.Match(lstr);
					if (mat.Success) {
						string key = mat.Groups[1].Captures[0].Value;
						string val = mat.Groups[2].Captures[0].Value;
						switch (key) {
							case KEY_mom_kin_machine_type:
								// Values are compared as exact strings. Any other value leaves
								// Type unchanged, and continue moves the loop straight to the next
								// line.
								if (val.Equals("5_axis_dual_head")) {
									data.Type = Kin5AxisCNCM.MachineType._5_Axis_Dual_Head;
								} else if(val.Equals("5_axis_dual_table")) {
									data.Type = Kin5AxisCNCM.MachineType._5_Axis_Dual_Table;
								} else if(val.Equals("5_axis_head_table")) {
									data.Type = Kin5AxisCNCM.MachineType._5_Axis_Head_Table;
								} else if(val.Equals("4_axis_head")) {
									data.Type = Kin5AxisCNCM.MachineType._4_Axis_Head;
								}else if(val.Equals("4_axis_table")) {
									data.Type = Kin5AxisCNCM.MachineType._4_Axis_Table;
								} else {
									continue;
								}
								break;
							case KEY_mom_kin_pivot_gauge_offset:
								data.pivot_distance=double.Parse(val);
								break;
							case KEY_mom_kin_4th_axis_center_offset_x:
								axis4.axis_center_offset.x = double.Parse(val);
								break;
							case KEY_mom_kin_4th_axis_center_offset_y:
								axis4.axis_center_offset.y = double.Parse(val);
								break;
							case KEY_mom_kin_4th_axis_center_offset_z:
								axis4.axis_center_offset.z = double.Parse(val);
								break;
							case KEY_mom_kin_4th_axis_leader:
								// Only the first letter is read, and the axis name becomes 1 plus
								// its offset from 'A': "A" gives 1, "B" gives 2 and "C" gives 3.
								axis4.axis_name=(Kin5AxisCNCM.RotoaryAxisName)(1+(val[0]-'A'));
								break;
							case KEY_mom_kin_4th_axis_rotation:
								// Only the exact value "standard" maps to rotation 0; every other
								// value maps to 1.
								axis4.axis_rotation = (Kin5AxisCNCM.AxisRotation) (val.Equals("standard")?0:1);
								break;
							case KEY_mom_kin_4th_axis_type:
								// The value must equal the enum member name exactly, case
								// included; anything else becomes None.
								if(val.Equals(Kin5AxisCNCM.RotoaryAxisType.Head.ToString())) {
									axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
								} else if(val.Equals(Kin5AxisCNCM.RotoaryAxisType.Table.ToString())) {
									axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
								} else {
									axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
								}
								break;
							case KEY_mom_kin_4th_axis_vector_x:
								axis4.axis_vector.x = double.Parse(val);
								break;
							case KEY_mom_kin_4th_axis_vector_y:
								axis4.axis_vector.y = double.Parse(val);
								break;
							case KEY_mom_kin_4th_axis_vector_z:
								axis4.axis_vector.z = double.Parse(val);
								break;
							case KEY_mom_kin_5th_axis_center_offset_x:
								axis5.axis_center_offset.x = double.Parse(val);
								break;
							case KEY_mom_kin_5th_axis_center_offset_y:
								axis5.axis_center_offset.y = double.Parse(val);
								break;
							case KEY_mom_kin_5th_axis_center_offset_z:
								axis5.axis_center_offset.z = double.Parse(val);
								break;
							case KEY_mom_kin_5th_axis_leader:
								axis5.axis_name=(Kin5AxisCNCM.RotoaryAxisName)(1+(val[0]-'A'));
								break;
							case KEY_mom_kin_5th_axis_rotation:
								axis5.axis_rotation = (Kin5AxisCNCM.AxisRotation) (val.Equals("standard")?0:1);
								break;
							case KEY_mom_kin_5th_axis_type:
								if(val.Equals(Kin5AxisCNCM.RotoaryAxisType.Head.ToString())) {
									axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
								} else if(val.Equals(Kin5AxisCNCM.RotoaryAxisType.Table.ToString())) {
									axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
								} else {
									axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
								}
								break;
							case KEY_mom_kin_5th_axis_vector_x:
								axis5.axis_vector.x = double.Parse(val);
								break;
							case KEY_mom_kin_5th_axis_vector_y:
								axis5.axis_vector.y = double.Parse(val);
								break;
							case KEY_mom_kin_5th_axis_vector_z:
								axis5.axis_vector.z = double.Parse(val);
								break;
						}
					}
				}
				sr.Close();
				// Planes are derived only here because the three vector components arrive on
				// separate lines in any order.
				axis4.axis_plane = GetPlaneFromVector(axis4.axis_vector);
				axis5.axis_plane = GetPlaneFromVector(axis5.axis_vector);
				data.Axis4 = axis4;
				data.Axis5 = axis5;
				ret = true;
			} catch (System.Exception) {
				ret = false;
			} finally {
				if (sr != null) {
					sr.Close();
				}
			}
			return ret;
		}
		#endregion
	}
}
