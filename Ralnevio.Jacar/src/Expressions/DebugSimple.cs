namespace Ralnevio.Jacar.Expressions
{
	/// <summary>
	/// This is a yyDebug class that writes the lex/yacc output to the debug output.
	/// </summary>
	internal class DebugSimple : IParserDebugger
	{
		/// <summary>
		/// writes trace
		/// </summary>
		private void println(string s)
		{
            System.Diagnostics.Debug.WriteLine(s);
		}

	    /// <summary>
	    /// push a state token onto the stack.
	    /// </summary>
	    /// <param name="state">state number being pushed</param>
	    /// <param name="value">semantic value associated with the state</param>
	    public void Push(int state, object value)
    	{
    		// A null value prints as an empty field.
    		println("push\tstate " + state + "\tvalue " + ((value != null) ? value.ToString() : null));
    	}
	
	    /// <summary>
	    /// processed the InputEOF token.
	    /// </summary>
	    /// <param name="state">state in which the token appears.</param>
	    /// <param name="token">the current token.</param>
	    /// <param name="name">token name</param>
	    /// <param name="value">semantic value associated with the token</param>
	    public void Lex(int state, int token, string name,
            object value)
    	{
    		println("lex\tstate " + state + "\treading " + name + "\tvalue " + ((value != null) ? value.ToString() : null));
    	}
    
	    /// <summary>
	    /// simple shift from to.
	    /// </summary>
	    /// <param name="from">state we are going from.</param>
	    /// <param name="to">state we are going to.</param>
	    /// <param name="errorFlag">some shifts are to recover from an error state.</param>
	    public void Shift(int from, int to, int errorFlag)
    	{
    		// Values 0 to 2 report how many more tokens remain to leave error recovery; 3 marks a
    		// shift made on the error token itself.
    		switch (errorFlag)
    		{
    			case 0:
    			case 1:
    			case 2:
    				println("shift\tfrom state " + from + " to " + to +
    				"\t" + errorFlag + " left to recover");
    			break;
    			case 3:
    				println("shift\tfrom state " + from + " to " + to + "\ton error");
    			break;
    			// Any other flag is a plain shift with no error note.
    			default:
    				println("shift\tfrom state " + from + " to " + to);
    			break;
    		}
    	}
    
	    /// <summary>
	    /// pop the state when error recovering.
	    /// </summary>
	    /// <param name="state">state we. are popping</param>
	    public void Pop(int state)
    	{
    		println("pop\tstate " + state + "\ton error");
    	}
    
	    /// <summary>
	    /// discard a token when error recovering.
	    /// </summary>
	    /// <param name="state">we are.in</param>
	    /// <param name="token">current token number.</param>
	    /// <param name="name">token name</param>
	    /// <param name="value">semantic value associated with the token</param>
	    public void Discard(int state, int token, string name, object value)
    	{
    		println("discard\tstate " + state + "\ttoken " + name + "\tvalue " + ((value != null) ? value.ToString() : null));
    	}
    
	    /// <summary>
	    /// reduce a state to a special value.
	    /// </summary>
	    /// <param name="from">state being reduced</param>
	    /// <param name="to">special state we are reducing to</param>
	    /// <param name="rule">number of the grammatical rule</param>
	    /// <param name="text">production rule</param>
	    /// <param name="len">length of right hand side</param>
	    public void Reduce(int from, int to, int rule,
            string text, int len)
    	{
    		println("reduce\tstate " + from + "\tuncover " + to + "\trule (" + rule + ") " + text);
    	}
    
	    /// <summary>
	    /// shift.to a (non-special)state
	    /// </summary>
	    /// <param name="from">old state</param>
	    /// <param name="to">new (shifted) state</param>
	    public void Shift(int from, int to)
    	{
    		println("goto\tfrom state " + from + " to " + to);
    	}
    
	    /// <summary>
	    /// sent if the end of input is accepted.
	    /// </summary>
	    /// <param name="value">semantic value of the whole input</param>
	    public void Accept(object value)
    	{
    		println("accept\tvalue "+((value!=null)?value.ToString():null));
    	}
    
	    /// <summary>
	    /// sent when yacc discovers an error.
	    /// </summary>
	    /// <param name="message">print it out</param>
	    public void Error(string message)
    	{
    		println("error\t" + message);
    	}
    
	    /// <summary>
	    /// reject token.
	    /// </summary>
	    public void Reject()
    	{
    		println("reject");
    	}
    }
}
