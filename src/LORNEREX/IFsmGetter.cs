/*
 * Lets a caller obtain an InGame_Fsm without knowing which type supplies it.
 */
using UnityEngine;

namespace SYSAFEN {
	public interface IFsmGetter {
		InGame_Fsm GetFsm();
	}
}
