/*
 * A component that also runs in edit mode; its only member is a private Theme field.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class EditorColorMatcher : MonoBehaviour {

	Theme theme;

}
