using UnityEngine;

namespace Norvelix {
	/// <summary>
	/// Read by the inspector: the field shows only while the named bool field is set.
	/// </summary>
	public class ConditionalHideAttribute : PropertyAttribute {
		public string m_conditionalSourceField;
		public bool m_hideInInspector;

		public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector) {
			m_conditionalSourceField = conditionalSourceField;
			m_hideInInspector = hideInInspector;
		}
	}
}
