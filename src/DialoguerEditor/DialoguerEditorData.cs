namespace DialoguerEditor
{
	/// <summary>
	/// Dialogue phase types.
	/// </summary>
	public enum DialogueEditorPhaseTypes {
		/// <summary>
		/// Phase types are numbered from 0 in the order listed, so reordering them changes every
		/// stored value.
		/// </summary>
		TextPhase,
		BranchedTextPhase,
		WaitPhase,
		SetVariablePhase,
		ConditionalPhase,
		SendMessagePhase,
		EndPhase,
		EmptyPhase
	}

	/// <summary>
	/// wait phase wait types.
	/// </summary>
	public enum DialogueEditorWaitTypes {
		/// <summary>
		/// Continue is the third wait type, after Seconds and Frames.
		/// </summary>
		Seconds,
		Frames,
		Continue
	}

	/// <summary>
	/// variable editor scopes.
	/// </summary>
	public enum VariableEditorScopes {
		Global,
		Local
	}

	/// <summary>
	/// variable data/phase set/get equations.
	/// </summary>
	public enum VariableEditorSetEquation {
		/// <summary>
		/// Set equations are a separate enum from get equations, so the Equals members of the two
		/// enums are not interchangeable.
		/// </summary>
		Equals,
		Add,
		Subtract,
		Multiply,
		Divide,
		Toggle
	}
	public enum VariableEditorGetEquation {
		Equals,
		NotEquals,
		GreaterThan,
		LessThan,
		EqualOrGreaterThan,
		EqualOrLessThan
	}

	/// <summary>
	/// variable types.
	/// </summary>
	public enum VariableEditorTypes {
		/// <summary>
		/// Variable types are numbered from 0 in the order listed: Boolean, Float, String.
		/// </summary>
		Boolean,
		Float,
		String
	}
}
