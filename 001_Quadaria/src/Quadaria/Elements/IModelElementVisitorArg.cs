namespace Quadaria.Elements
{
    /// <summary>
    /// Visitor of the model element kinds that passes an argument and returns nothing.
    /// </summary>
    public interface IModelElementVisitor<T>
    {
        void VisitBeam(ModelBeam e, T arg);
        void VisitTruss(ModelTruss e, T arg);
        void VisitSpring(ModelSpring e, T arg);
        void VisitMembrane(ModelMembrane e, T arg);
        void VisitShell(ModelShell e, T arg);
    }
}
