using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages controller instantiation.
/// </summary>
public class ControllerFactory : MonoBehaviour {
	private static ControllerFactory instance;

	private Dictionary<BaseController,BaseController> allConts
		= new Dictionary<BaseController,BaseController>();

	/// <summary>
	/// Gets the controller.
	/// </summary>
	/// <returns>The controller.</returns>
	/// <param name="type">Type of controller.</param>
	public BaseController GetController(BaseController type) {
		BaseController inst;
		// A destroyed cached instance is replaced as well as a missing one.
		if(!allConts.TryGetValue(type, out inst) || inst == null) {
			inst = type.TransformInstantiate(this.transform);
			allConts[type] = inst;
		}
		return inst;
	}

	/// <summary>
	/// Automatically loaded instance of this controller.
	/// </summary>
	/// <value>The instance.</value>
	public static ControllerFactory Instance {
		get {
			if(instance == null) {
				instance = SystemRoot.FindOrMakeSystemObject<ControllerFactory>("Controllers", true);
			}
			return instance;
		}
	}
}
