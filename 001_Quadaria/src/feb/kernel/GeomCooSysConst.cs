namespace feb.kernel
{
    // Shared constants of the coordinate systems: an element axis whose |z| exceeds limit_parallel counts as vertical.
    public class CooSysConst
    {
        public static readonly CooSysConst instance = new CooSysConst();
        public double limit_parallel = 0.99999995;
    }
}
