/*
 * Pairs an integer index with an answer string, both set by the constructor.
 */
using UnityEngine;

public class EqAnswer
{
	public int 		_Index;
	public string	_Answer;
	
	public EqAnswer(int index, string answer)
	{
		_Index = index;
		_Answer = answer;
	}
}
