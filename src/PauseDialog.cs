/*
 * Records which pause-menu button was pressed as a pending action that a caller reads with
 * GetAction and clears with ConsumeAction; pressing Escape counts as Continue.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour {



	public	void	OnButtonContinueClicked() {
		m_action = PauseDialogAction.ButtonContinueClicked;
	}
	
	public	void	OnButtonOptionsClicked() {
		m_action = PauseDialogAction.ButtonOptionsClicked;
	}
	
	public	void	OnButtonQuitClicked() {
		m_action = PauseDialogAction.ButtonQuitClicked;
	}

	private	PauseDialogAction		m_action;

	/// <summary>
	/// Returns true only while an action is pending, and the action stays set until ConsumeAction,
	/// so repeated calls report it again.
	/// </summary>
	public	bool	GetAction(out PauseDialogAction		action) {
		action = m_action;
		return (m_action != PauseDialogAction.None);
	}
	
	public	void	ConsumeAction() {
		m_action = PauseDialogAction.None;
	}

	void	OnEnable() {
		ConsumeAction();
	}

	void	Update() {
		//Cancel aka same as pressing resume button
		if (m_action == PauseDialogAction.None && Input.GetKeyDown(KeyCode.Escape)) {
			m_action = PauseDialogAction.ButtonContinueClicked;
		}
	}
}
