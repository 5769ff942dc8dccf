/*
 * Keeps at most one loading dialog through a static instance that Awake sets and that OnDestroy or
 * EndLoading clears. StartLoading opens one only when none exists, EndLoading closes it at once,
 * and Closable reports false.
 */
using UnityEngine;

public class LoadingDialog : DialogBase {
	#region Fields

	private static LoadingDialog instance;

	#endregion



	#region Public

	public static void StartLoading() {
		if (null == instance) {
			DialogManager.ShowDialog(DialogType.LoadingDialog, null);
		}
	}

	public static void EndLoading() {
		if (null != instance) {
			instance.CloseImmediate();
			instance = null;
		}
	}

	#endregion



	#region Override

	public override DialogType DialogType {
		get {
			return DialogType.LoadingDialog;
		}
	}

	#endregion



	#region Unity lifecycle

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	#endregion

	#region Hide functions

	protected override void DoOpenAction() {
	}

    public override bool Closable()
    {
        return false;
    }

    #endregion
}
