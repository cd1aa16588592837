/*
 * Abstract base for animation controllers, which are SimpleInstance objects. Apart from
 * pass-through initialize and release overrides, it only adds typed access to the manager that
 * owns the instance.
 */
namespace Common
{
	public abstract class AnimCtrlBase : SimpleInstance
	{
		//===========================================================================
		protected AnimCtrlBase()
		{
		}
		//===========================================================================
		public AnimCtrlManager getAnimCtrlManager()
		{
			// The as-cast returns null if the owning manager is not an AnimCtrlManager.
			return( getInstanceManager() as AnimCtrlManager );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
		}
		public override void release()
		{
			base.release();
		}
		//===========================================================================
	}
}
