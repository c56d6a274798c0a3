namespace Quadaria.CrossSections
{
    /// <summary>
    /// Visitor over the cross section kinds; each visit does nothing unless overridden.
    /// </summary>
    public abstract class CroSecVisitor
    {
        public virtual void VisitCroSecBeam(CroSec_Beam crosec) { }
        public virtual void VisitCroSecShell(CroSec_Shell crosec) { }
        public virtual void VisitCroSecSpring(CroSec_Spring crosec) { }
    }
}
