/*
 * Holds one robot target, with three pose matrices, a joint solution, a configuration and
 * external-axis values, plus the move instruction that groups one or two targets. The matrices are
 * not protobuf members: RobotTarget packs them into an 18-value buffer before serialization and
 * rebuilds them afterwards. The UpdateFrMatInWobj0 methods recompute the active-work-object matrix
 * from a new base pose, then give the target to TargetConfiguration to solve. RobotInstructionNode
 * setters link each target back to its instruction, and both classes offer value comparison and
 * cloning.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using ProtoBuf;

using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// SkipConstructor makes protobuf-net create instances without running the private constructor.
	/// Fields outside the contract, such as TranslationForTrack, Collision and OperationIndex,
	/// therefore hold type defaults after deserialization.
	/// </summary>
	[ProtoBuf.ProtoContract(SkipConstructor = true)]
	public class RobotTarget
	{
		/// <summary>
		/// Marks an external-axis slot with no value; the first two constructors fill all six slots
		/// with it.
		/// </summary>
		public const double INVALID_EXAXIS_VALUE = 9.0E9;
		

		#region Properties and Fields
		//index in converted path program
		[ProtoMember(1, IsRequired = true)]
		public int TargetInfoIndex;

		//matrix in wobj equals active wobj
		public Matrix4 MatInWobj0;
		//matrix in active wobj
		public Matrix4 MatInActiveWobj;
		//traget mat in wobj without extended axis transform
		public Matrix4 Mat;
		public Vector3 TranslationForTrack;
		public RobotInstructionNode Instruction;

		[ProtoMember(2, IsRequired = true)]
		public MotionErrorType ErrorType;
		[ProtoMember(3)]
		public short[] Config;
		[ProtoMember(4)]
		public float[] Joints;

		[ProtoMember(5)]
		public bool JointTarget;

		/// <summary>
		/// Filled only by ProtoBeforeSerialization, as translation plus ZYX Euler angles per
		/// matrix: indices 0–5 hold MatInWobj0, 6–11 hold MatInActiveWobj and 12–17 hold Mat.
		/// ProtoAfterDeserialization reads them back in the same order.
		/// </summary>
		[ProtoMember(6, IsRequired = true)]
		double[] Buf { get; set; }
		[ProtoMember(7)]
		public double[] ExAxisValues { get; set; }

		public bool Collision { get; set; }
		#endregion
		
		public int OperationIndex { get; set; }
		#region Protobuf
		[ProtoBeforeSerialization]
		public void ProtoBeforeSerialization()
		{
			Buf = new double[18];

			Vector3 t = MatInWobj0.Translation;
			Vector3 e = MatInWobj0.EulerZYX;
			for(int i=0;i<3;i++){
				Buf[i]=t[i];
			}
			for(int j=0;j<3;j++){
				Buf[3+j]=e[j];
			}
			t = MatInActiveWobj.Translation;
			e = MatInActiveWobj.EulerZYX;
			for(int i=0;i<3;i++){
				Buf[6+i]=t[i];
			}
			for(int j=0;j<3;j++){
				Buf[9+j]=e[j];
			}
			t = Mat.Translation;
			e = Mat.EulerZYX;
			for(int i=0;i<3;i++){
				Buf[12+i]=t[i];
			}
			for(int j=0;j<3;j++){
				Buf[15+j]=e[j];
			}
		}
		
		[ProtoAfterDeserialization]
		public void ProtoAfterDeserialization()
		{
			MatInWobj0 = new Matrix4(new Vector3(Buf[0], Buf[1], Buf[2]), new Vector3(Buf[3], Buf[4], Buf[5]));
			MatInActiveWobj = new Matrix4(new Vector3(Buf[6], Buf[7], Buf[8]), new Vector3(Buf[9], Buf[10], Buf[11]));
			Mat = new Matrix4(new Vector3(Buf[12], Buf[13], Buf[14]), new Vector3(Buf[15], Buf[16], Buf[17]));
		}
		#endregion
		
		#region Constructor
		RobotTarget() {
			TargetInfoIndex=-1;
			MatInWobj0=new Matrix4();
			Mat = new Matrix4();
			MatInActiveWobj = new Matrix4();
			Config = new short[4];
			Joints = new float[6];
			JointTarget = false;
			ExAxisValues = new double[6];
			for (int i=0; i<6; i++) {
				ExAxisValues[i] = INVALID_EXAXIS_VALUE;
			}
		}
		public RobotTarget(Matrix4 matInActive, Matrix4 matInWobj0, double angleExAxis, int targetInfoIndex)
		{
			TargetInfoIndex = targetInfoIndex;
			MatInActiveWobj = matInActive;
			MatInWobj0 = matInWobj0;
			Config = new short[4];
			Joints = new float[6];
			JointTarget = false;
			ExAxisValues = new double[6];
			for (int i=0; i<6; i++) {
				ExAxisValues[i] = INVALID_EXAXIS_VALUE;
			}
		}
		
		/// <summary>
		/// Copies the first six entries of exAxisValues, so the array must hold at least six; any
		/// extra entries are dropped.
		/// </summary>
		public RobotTarget(Matrix4 matInActive, Matrix4 matInWobj0, Matrix4 mat,double[] exAxisValues, int targetInfoIndex)
		{
			TargetInfoIndex = targetInfoIndex;
			MatInActiveWobj = matInActive;
			MatInWobj0 = matInWobj0;
			Mat = mat;
			Config = new short[4];
			Joints = new float[6];
			JointTarget = false;
			ExAxisValues = new double[6];
			for(int i = 0; i <ExAxisValues.Length; i ++){
				ExAxisValues[i] = exAxisValues[i];
			}
		}
		public RobotTarget(TargetInfo targetInfo,int targetInfoIndex) : this(targetInfo.MatInActiveWobj, targetInfo.MatInWobj0,targetInfo.Mat,targetInfo.ExAxisValues, targetInfoIndex)
		{
		}
		#endregion
		
		#region Public methods
		/// <summary>
		/// Starts from MatInWobj0 and applies TranslationForTrack through Translate.
		/// </summary>
		public Matrix4 MatInRobotFrame {
			get{
				Matrix4 mat= MatInWobj0;
				mat.Translate(TranslationForTrack);
				return mat;
			}
		}
		/// <summary>
		/// Only working-area, reachability and joint-range errors count as unsolved; any other
		/// error type, and collisions, still return true.
		/// </summary>
		public bool IsSolved()
		{
			if (ErrorType != MotionErrorType.OutOfWorkingArea && ErrorType != MotionErrorType.NotReachable && ErrorType != MotionErrorType.JointOutOfRange) {
				return true;
			}
			return false;
		}
		
		//has collision or ErrorType!=MotionErrorType.NoError
		public bool HasError {
			get{ return ErrorType != MotionErrorType.NoError||Collision; }
		}
	
		//ErrorType!=NotReachable
		public bool IsReachable {
			get{ return ErrorType!=MotionErrorType.NotReachable; }
		}

		/// <summary>
		/// Formats the first four configuration values; for example {0,-1,0,1} gives "[0,-1,0,1]".
		/// </summary>
		public string ConfigData {
			get{ 
				return "[" + Config[0] + "," + Config[1] + "," + Config[2] + "," + Config[3] + "]";
			}	
		}
		public void GetDataFromTargetInfo(TargetInfo t)
		{
		}
		public void UpdateMatInActiveWobj(Matrix4 matInWobj0, PathConvertSettings settings)
		{
			MatInWobj0 = matInWobj0;
			// Without a rotary table the angle stays INVALID_EXAXIS_VALUE; with one, logical axis
			// 7 reads slot 0 and axis 8 reads slot 1.
			double angleExAxis = INVALID_EXAXIS_VALUE;
			if(settings._robotConfigSettings.RotaryTable!=null){
				angleExAxis=ExAxisValues[settings._robotConfigSettings.RotaryTable.GetLogicalAxis()[0]-7];//logic axis in rs start from 7
			}

			MatInActiveWobj = TargetConfigCalculater.CalcTargetInActiveWobj(MatInWobj0,angleExAxis, settings);			
		}
		public void UpdateFrMatInWobj0(Matrix4 matInWobj0, PathConvertSettings settings)
		{
			//convert ExternalJoints
			UpdateMatInActiveWobj(matInWobj0, settings);
			
			// Runs after the matrix update, so the target passed to CalculateTarget already
			// carries both new matrices.
			TargetConfiguration f = new TargetConfiguration();
			f.PrepareCalculation(settings._robotConfigSettings.Robot, settings.ToolData, settings._robotConfigSettings.Wobj0, settings._robotConfigSettings.ExAxisList, settings._targetConfigSettings.Config.config);
			
			f.CalculateTarget(this);
		}

		public void UpdateFrMatInWobj0(Matrix4 matInWobj0, PathConvertSettings settings, RobotTarget prevTarget)
		{
			//convert ExternalJoints
			UpdateMatInActiveWobj(matInWobj0, settings);

			TargetConfiguration f = new TargetConfiguration();
			f.PrepareCalculation(settings._robotConfigSettings.Robot, settings.ToolData, settings._robotConfigSettings.Wobj0, settings._robotConfigSettings.ExAxisList, settings._targetConfigSettings.Config.config);
			
			f.CalculateTarget(this, prevTarget);
		}
		/// <summary>
		/// Widens each float joint to double, and returns null when Joints is null.
		/// </summary>
		public double[] DoubleJoints()
		{
			double[] djoints=null;
			if(Joints!=null){
				djoints= new double[Joints.Length];
				for (int i=0; i<djoints.Length; i++) {
					djoints[i]=Joints[i];
				}
			}
			return djoints;
		}
		
		/// <summary>
		/// Needs equal index and error type, matrices within AlmostEquals, exactly equal
		/// configuration and joint floats, and the same JointTarget. Config must hold four values
		/// and Joints six. MatInActiveWobj, external-axis values and Collision are not compared.
		/// </summary>
		public bool Equals(RobotTarget rt)
		{
			bool ret = false;
			if (rt!=null&& TargetInfoIndex==rt.TargetInfoIndex && ErrorType==rt.ErrorType
			    && Mat.AlmostEquals(rt.Mat) && MatInWobj0.AlmostEquals(rt.MatInWobj0)
			    && Config.Length == 4 && Config.Length==rt.Config.Length){
				bool rets=true;
				for (int i=0; i<Config.Length; i++) {
					if (Config[i]!=rt.Config[i]) {
						rets=false;
						break;
					}
				}
				if (rets && Joints.Length == 6 && Joints.Length == rt.Joints.Length) {

					rets = true;
					for (int i=0; i<Joints.Length; i++) {
						if (Joints[i] != rt.Joints[i]) {
							rets = false;
							break;
						}
					}

					if(rets && JointTarget == rt.JointTarget){
						ret = true;
					}
				}
			}
			
			return ret;
		}

		/// <summary>
		/// The copy gets TargetInfoIndex -1; the matrices, external-axis values and solution are
		/// copied, while Instruction is shared rather than cloned.
		/// </summary>
		public RobotTarget Clone()
		{
			RobotTarget t=new RobotTarget(MatInActiveWobj, MatInWobj0,Mat,ExAxisValues, -1);
			t.ErrorType=ErrorType;
			for (int i=0; i<Config.Length; i++) {
				t.Config[i]=Config[i];
			}
			for (int i=0; i<Joints.Length; i++) {
				t.Joints[i]=Joints[i];
			}
			t.JointTarget=JointTarget;
			t.TranslationForTrack=TranslationForTrack;
			t.Collision = Collision;
			t.Instruction = Instruction;
			return t;
		}
		#endregion
	}

	[ProtoBuf.ProtoContract()]
	public class RobotInstructionNode {
		#region Constructors
		public const string NAME_PREFIX="Instruction_";

		[ProtoBuf.ProtoMember(1)]
		public MoveType MotionType;
		/// <summary>
		/// Assigning a target also points its Instruction back at this node, including when
		/// protobuf-net sets the property during deserialization.
		/// </summary>
		[ProtoBuf.ProtoMember(2)]
		public RobotTarget Target1{
			get{ return _target1;}
			set{ _target1=value; if(_target1!=null){_target1.Instruction=this;}}
		}
		[ProtoBuf.ProtoMember(3)]
		public RobotTarget Target2{
			get{ return _target2;}
			set{ _target2=value; if(_target2!=null){_target2.Instruction=this;}} 
		}
		RobotTarget _target1;
		RobotTarget _target2;
		[ProtoBuf.ProtoMember(4)]
		public double Speed;
		
		[ProtoBuf.ProtoMember(5)]
		public List<UDE> UDElist = new List<UDE>();
		[ProtoBuf.ProtoMember(6)]
		public List<UDEAtt> UDEAttList = new List<UDEAtt>();
		
		public void AddUDE(UDE ude)
		{
			UDElist.Add(ude);
		}
		public void AddUDEAtt(UDEAtt att)
		{
			UDEAttList.Add(att);
		}
		public void AddUDEs(List<UDE> udes)
		{
			UDElist.AddRange(udes);
		}
		public void AddUDEAtts(List<UDEAtt> atts)
		{
			UDEAttList.AddRange(atts);
		}

		[ProtoBuf.ProtoMember(7)]
		public string NumberName;
		[ProtoBuf.ProtoMember(8)]
		public bool CustomizedName;
		[ProtoBuf.ProtoMember(9)]
		public string SpeedName;
		/// <summary>
		/// Not a protobuf member, so only SpeedName survives serialization.
		/// </summary>
		Speedinfo _speedinfo;
		
		
		public RobotInstructionNode(){}
		public RobotInstructionNode(MoveType type, RobotTarget t1, RobotTarget t2, double speed)
		{
			MotionType=type;
			Target1=t1;
			Target2=t2;
			Speed=speed;
		}
		
		public RobotInstructionNode(MoveType type, RobotTarget t1,double speed) : this(type, t1, null, speed)
		{
		}
	
		#endregion
		
		#region Public methods
		/// <summary>
		/// A customized name is returned as it is; otherwise NumberName "10" becomes
		/// "Instruction_10".
		/// </summary>
		public string Name {
			get{
				if(CustomizedName)
					return NumberName;
				else
					return NAME_PREFIX + NumberName;
			}
		}

		public List<RobotTarget> Targets{
			get{
				List<RobotTarget> t=new List<RobotTarget>();
				if (Target1!=null) {
					t.Add(Target1);
				}
				if (Target2!=null) {
					t.Add(Target2);
				}
				return t;
			}
		}
		
		/// <summary>
		/// Keeps SpeedName in step with the assigned speed info; assigning null clears it.
		/// </summary>
		public Speedinfo SpeedInfo{
			get{ return _speedinfo;}
			set{ 
				_speedinfo=value;
				if (_speedinfo!=null) {
					SpeedName=_speedinfo.Name;
				} else {
					SpeedName=null;
				}
			}
		}
		
		/// <summary>
		/// Target2 counts only for circular moves; names, speed info and UDE lists are not
		/// compared.
		/// </summary>
		public bool Equals(RobotInstructionNode node)
		{
			bool ret=false;
			if (node!=null && MotionType == node.MotionType && Speed==node.Speed) {
				if ((Target1==null && node.Target1==null) || 
				    (Target1!=null&& Target1.Equals(node.Target1))) {
					if(MotionType!=MoveType.Circular || 
					   ((Target2==null && node.Target2==null) || 
					   (Target2!=null&& Target2.Equals(node.Target2)))){
						ret= true;
					}
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Targets are cloned, and their setters point the copies at the new node; SpeedInfo is
		/// shared, and the UDE lists start empty.
		/// </summary>
		public RobotInstructionNode Clone()
		{
			RobotInstructionNode n=new RobotInstructionNode();
			n.MotionType=this.MotionType;
			n.Speed=this.Speed;
			n.SpeedInfo=this.SpeedInfo;
			// Copied after SpeedInfo because that setter sets SpeedName to null when SpeedInfo is
			// null, which would lose a name set without speed info.
			n.SpeedName=this.SpeedName;
			n.NumberName=this.NumberName;
			n.CustomizedName=this.CustomizedName;
			if (Target1!=null) {
				n.Target1= Target1.Clone();
			}
			if (Target2!=null) {
				n.Target2= Target2.Clone();
			}
			return n;
		}
		#endregion
	}
}
