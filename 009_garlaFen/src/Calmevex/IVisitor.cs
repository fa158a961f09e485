namespace Calmevex
{
	/// <summary>
	/// One overload per visited element type; the overload is chosen by the argument's static type.
	/// </summary>
	public interface IVisitor {
		void Visit(ProjectType project);
		void Visit(BuildingType building);
		void Visit(StoryType storey);
		void Visit(WallType wall);
		void Visit(OpeningType opening);
		void Visit(RoofType roof);
		void Visit(Object3DType obj3D);
		void Visit(MaterialType material);
	}
}
