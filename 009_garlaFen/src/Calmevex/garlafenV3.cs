#region Usings
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
#endregion

namespace Calmevex
{
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TriangleType {

		private int p1Field;

		private int p2Field;

		private int p3Field;

		private int t1Field;

		private int t2Field;

		private int t3Field;

		[System.Xml.Serialization.XmlElementAttribute("P1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int P1 {
			get {
				return this.p1Field;
			}
			set {
				this.p1Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("P2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int P2 {
			get {
				return this.p2Field;
			}
			set {
				this.p2Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("P3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int P3 {
			get {
				return this.p3Field;
			}
			set {
				this.p3Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("T1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int T1 {
			get {
				return this.t1Field;
			}
			set {
				this.t1Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("T2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int T2 {
			get {
				return this.t2Field;
			}
			set {
				this.t2Field = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("T3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int T3 {
			get {
				return this.t3Field;
			}
			set {
				this.t3Field = value;
			}
		}
	}

	public class ClippPlaneHoleType {

		private List<Point3DType> mPolygonField;

		[System.Xml.Serialization.XmlElementAttribute("Polygon", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.Collections.Generic.List<Point3DType> Polygon {
			get {
				return this.mPolygonField;
			}
			set {
				this.mPolygonField = value;
			}
		}
	}
}

namespace Calmevex
{
	abstract class VisitableObj<T> {
		protected T obj;
		abstract public void Accept(IVisitor visitor);
		public VisitableObj(T obj) {
			this.obj = obj;
		}
	}
}

namespace Calmevex
{
	class VisitableMaterial : VisitableObj<MaterialType> {
		public VisitableMaterial(MaterialType material) : base(material) {
		}

		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);
		}
	}
}

namespace Calmevex
{
	class VisitableObject3D : VisitableObj<Object3DType> {
		public VisitableObject3D(Object3DType obj3D) : base(obj3D) {
		}

		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);
		}
	}
}

namespace Calmevex
{
	class VisitableWall : VisitableObj<WallType> {
		public VisitableWall(WallType wall) : base(wall) {
		}
	
		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);

			foreach(OpeningType opening in this.obj.Opening)
				new VisitableOpening(opening).Accept(visitor);
				
			foreach(Object3DType obj3D in this.obj.Object3D)
				new VisitableObject3D(obj3D).Accept(visitor);
		}
	}
}

namespace Calmevex
{
	class VisitableOpening : VisitableObj<OpeningType> {
		public VisitableOpening(OpeningType opening) : base(opening) {
		}

		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);
		}
	}
}

namespace Calmevex
{
	class VisitableRoof : VisitableObj<RoofType> {
		public VisitableRoof(RoofType roof) : base(roof) {
		}

		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);
				
			foreach(Object3DType obj3D in this.obj.Object3D)
				new VisitableObject3D(obj3D).Accept(visitor);
		}
	}
} 

namespace Calmevex
{
	class VisitableStorey : VisitableObj<StoryType> {
		public VisitableStorey(StoryType storey) : base(storey) {
		}

		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);
				
			foreach(WallType wall in this.obj.Wall)
				new VisitableWall(wall).Accept(visitor);

			foreach(RoofType roof in this.obj.Roof)
				new VisitableRoof(roof).Accept(visitor);
				
			foreach(Object3DType obj3D in this.obj.Object3D)
				new VisitableObject3D(obj3D).Accept(visitor);
		}
	}
}

namespace Calmevex
{
	class VisitableBuilding : VisitableObj<BuildingType> {
		public VisitableBuilding(BuildingType building) : base(building) {
		}

		public override void Accept(IVisitor visitor) {
			visitor.Visit(this.obj);
				
			foreach(StoryType story in this.obj.Story)
				new VisitableStorey(story).Accept(visitor);
		}
	}
}

namespace Calmevex
{
	class VisitableProject : VisitableObj<ProjectType> {
		   public VisitableProject(ProjectType project) : base(project) {
		   }

		   public override void Accept(IVisitor visitor) {
			   visitor.Visit(this.obj);
				
			   foreach(MaterialType material in this.obj.Material)
				   new VisitableMaterial(material).Accept(visitor);

			   foreach(Object3DType obj3D in this.obj.Object3D)
				   new VisitableObject3D(obj3D).Accept(visitor);

			   foreach(BuildingType building in this.obj.Building)
				   new VisitableBuilding(building).Accept(visitor);
		   }
	   }
}

namespace Calmevex
{
	public class XmlVisitor : IVisitor {
        	
		private Dictionary<string, MaterialType> m_MaterialDict = null;
		
		public virtual void Visit(ProjectType project) {
		
		}
		
		public virtual void Visit(BuildingType building) {
		}

		public virtual void Visit(StoryType storey) {
		}

		public virtual void Visit(WallType wall) {
		}

		public virtual void Visit(OpeningType opening) {
		}

		public virtual void Visit(RoofType roof) {
		}

		public virtual void Visit(Object3DType obj3D) {
		}

		public virtual void Visit(MaterialType material) {
			PutMaterial(material);
		}
		
		private void PutMaterial(MaterialType mat) {
			if(null == this.m_MaterialDict)
				this.m_MaterialDict = new Dictionary<string, MaterialType>();
			// The first material under a name is kept; a repeated name or a second visit adds nothing.
			if(!this.m_MaterialDict.ContainsKey(mat.Name))
				this.m_MaterialDict.Add(mat.Name, mat);
		}
		
		public MaterialType GetMaterial(string name) {
			MaterialType mat = null;
			if(null != this.m_MaterialDict && null != name)
				m_MaterialDict.TryGetValue(name, out mat);
			return mat;
		}
	}
}

namespace Calmevex
{
	public class XmlReader {
		private string m_FileName = null;
		
		public XmlReader(string fileName) {
			this.m_FileName = fileName;
		}
		
		public ProjectType Read() {
			XmlSerializer ser = new XmlSerializer(typeof(ProjectType));
		    ProjectType rResult = null;
		    
			try {
				using ( FileStream fs = new FileStream(this.m_FileName, FileMode.Open, FileAccess.Read) ) {
			    	rResult = ser.Deserialize(fs) as ProjectType;
			    }
			} catch ( Exception e ) {
				MessageBox.Show(e.Message);
			}
		    
			return rResult;
		}
		
		public void Accept(IVisitor visitor) {
			ProjectType p = this.Read();
			if(p != null)
				new VisitableProject(p).Accept(visitor);
		}
	}
}
