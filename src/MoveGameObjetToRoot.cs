/*
 * When isActive is set and the game runs outside the editor, reparents every direct child to the
 * scene root and then destroys this object.
 */
using UnityEngine;

public class MoveGameObjetToRoot : MonoBehaviour {

		public bool isActive = false;

		void	Awake () {
				if (!isActive) {
						return;
				}

				if (!Application.isEditor) {
						Transform[] childs = new Transform[transform.childCount];
						int i = 0;
						foreach (Transform child in transform) {
								childs [i] = child;
								i++;
						}

						for (i=0; i<childs.Length; i++) {
								childs [i].parent = null;
						}

						Destroy (this.gameObject);
				}
		}

}
