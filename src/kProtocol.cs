/*
 * Base class that lets a scene ask, through reflection, whether it has a public method with a
 * given name.
 */
using System.Reflection;

public abstract class kProtocol {
	protected kProtocol () {
	}
	
	public virtual bool respondsToSelector(string sel) {
		MethodInfo info = this.GetType().GetMethod (sel);
		return info != null;
	}
}
