/*
 * Keeps one static stack of open dialogs, with the last list entry on top. A dialog is loaded from
 * Resources by its type name, instantiated, initialized, then pushed according to a show option
 * that decides what happens to the dialog already showing. Each pushed dialog's opened, closed and
 * replaced callbacks are wired back here, so later close or replace events remove it from the list
 * and restore whichever dialog is then on top. topIndex and the list together pick the current
 * dialog.
 */
using System;
using System.Linq;

public class DialogManager {
    /// <summary>
    /// Ordered bottom to top; a dialog already in the list that is shown again is moved to the end.
    /// </summary>
    private static readonly System.Collections.Generic.List<DialogBase> dialogQueue = new System.Collections.Generic.List<DialogBase>();
    /// <summary>
    /// One-based position of the current dialog in dialogQueue, where 0 means none; it goes up on
    /// each new push and down on each removal.
    /// </summary>
    private static int topIndex = 0;
    /// <summary>
    /// While this toast exists, ShowToast only updates its text and callback and does not create
    /// another one.
    /// </summary>
    private static Toast toastObject;

    public static void ShowDialog(DialogType dialogType, DialogContext context, DialogShowOption option = DialogShowOption.STACK) {
        // The path is the enum name, e.g. DialogType.LevelClearDialog loads
        // Dialogs/LevelClearDialog; a missing prefab shows nothing.
        DialogBase prefab = UnityEngine.Resources.Load<DialogBase>(string.Format("Dialogs/{0}", dialogType));
        if (null != prefab) {
            DialogBase dialog = UnityEngine.Object.Instantiate(prefab);
            dialog.Initialize(context);
            ShowDialog(dialog, option);
        }
    }

    public static void ShowToast(string toast, Action dismissCallback = null) {
        if (null != toastObject) {
            toastObject.UpdateToast(toast, dismissCallback);
        } else {
            Toast prefab = UnityEngine.Resources.Load<Toast>(string.Format("Dialogs/{0}", "Toast"));
            if (null != prefab) {
                toastObject = UnityEngine.Object.Instantiate(prefab);
                toastObject.Initialize(null);
                toastObject.UpdateToast(toast, dismissCallback);
                // TOAST leaves the dialog currently on top untouched, so the toast is layered over
                // it without hiding or replacing it.
                ShowDialog(toastObject, DialogShowOption.TOAST);
            }

        }
    }

    private static void ShowDialog(DialogBase dialog, DialogShowOption option = DialogShowOption.STACK) {
        if (null == dialog) return;
        // The option only matters when something is already showing; with no current dialog, every
        // option goes straight to the push below.
        var currentDialog = DialogManager.GetCurrentDialog();
        if (null != currentDialog) {
            switch (option) {
                case DialogShowOption.STACK:
                    currentDialog.OnHide();
                    break;
                case DialogShowOption.REPLACE_CURRENT:
                    currentDialog.OnReplace();
                    break;
                case DialogShowOption.DONT_SHOW_IF_OTHERS_SHOWING:
                    dialog.OnClose();
                    return;
                case DialogShowOption.TOAST:
                    break;
                // Unknown options are treated like DONT_SHOW_IF_OTHERS_SHOWING: the new dialog is
                // closed and never enters the list.
                default:
                    dialog.OnClose();
                    return;
            }
        }
        // Showing a dialog already in the list moves it to the top and restores it, without
        // subscribing its callbacks a second time.
        var foundIndex = dialogQueue.FindIndex(x => x == dialog);
        if (foundIndex >= 0) {
            dialogQueue.RemoveAt(foundIndex);
            dialogQueue.Add(dialog);
            dialog.OnRestore();
        } else {
            topIndex++;
            dialog.OnOneDialogOpenedCallback += OnOneDialogOpened;
            dialog.OnOneDialogClosedCallback += OnOneDialogClosed;
            dialog.OnOneDialogReplacedCallback += OnOneDialogReplaced;
            dialogQueue.Add(dialog);
            dialog.OnOpen();
        }
    }

    public static bool TryToCloseDialog() {
        if (dialogQueue.Count > 0) {
            var dialog = dialogQueue.Last();
            // Returns true whenever the top dialog claims escape, even if Closable refuses, so the
            // key counts as consumed.
            if (null != dialog && dialog.ShouldCloseOnEscape()) {
                if (dialog.Closable()) {
                    // The entry is removed before OnEscapeClose, so if that raises the closed
                    // callback, OnOneDialogClosed finds nothing and does not decrement topIndex
                    // again.
                    dialogQueue.RemoveAt(dialogQueue.Count - 1);
                    --topIndex;
                    dialog.OnEscapeClose();
                    RestoreCurrentDialog();
                }
                return true;
            }
        }
        return false;
    }

    public static void Clear() {
        if (dialogQueue.Count > 0) {
            foreach (var dialog in dialogQueue) {
                if (null != dialog)
                    dialog.Dispose();
            }
            dialogQueue.Clear();
            topIndex = 0;
        }
    }

    public static bool IsDialogShowing() {
        return dialogQueue.Count > 0;
    }

    public static bool IsDialogShowing(DialogType dialogType) {
        return dialogQueue.Exists(x => x.DialogType == dialogType);
    }

    private static DialogBase GetCurrentDialog() {
        // Example: with three entries and topIndex 3 this returns dialogQueue[2]; topIndex 0, or
        // one above the count, gives null.
        return topIndex <= 0 || topIndex > dialogQueue.Count ? null : dialogQueue[topIndex - 1];
    }

    private static void RestoreCurrentDialog() {
        var currentDialog = DialogManager.GetCurrentDialog();
        if (null != currentDialog) {
            currentDialog.OnRestore();
        }
    }

    private static void OnOneDialogOpened(DialogBase dialog) {
        Reg.EventDispatcher.DispatchEvent<DialogType>(AppEventType.DialogOpened, dialog.DialogType);
    }

    private static void OnOneDialogClosed(DialogBase dialog) {
        // The dialog is removed wherever it sits in the list. DialogCleared is dispatched whenever
        // the list ends up empty, even if the dialog was not found.
        var foundIndex = dialogQueue.FindIndex(x => x == dialog);
        if (foundIndex >= 0) {
            dialogQueue.RemoveAt(foundIndex);
            --topIndex;
            RestoreCurrentDialog();
        }
        if (dialogQueue.Count == 0) {
            Reg.EventDispatcher.DispatchEvent(AppEventType.DialogCleared);
        }
    }

    private static void OnOneDialogReplaced(DialogBase dialog) {
        // The dialog below is not restored here, because ShowDialog calls OnReplace just before
        // pushing the replacing dialog.
        var foundIndex = dialogQueue.FindIndex(x => x == dialog);
        if (foundIndex >= 0) {
            dialogQueue.RemoveAt(foundIndex);
            --topIndex;
        }
    }

}
