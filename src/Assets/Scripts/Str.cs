/*
 * Keeps one static StringBuilder, created on first use with a capacity of 1024, that every caller
 * shares for building strings. New clears it before appending, while add and getAdd append to
 * whatever is already there, so callers must not interleave their builds.
 */
using UnityEngine;
using System.Text;

public class Str : MonoBehaviour
{
	private static StringBuilder	_stringBuilder;
	public static StringBuilder stringBuilder
	{
		get
		{
			if( _stringBuilder == null )
			{
				_stringBuilder = new StringBuilder(1024);
			}
			return _stringBuilder;
		}
	}
	void Start()
	{
	}

	public static void clear()
	{
		stringBuilder.Length = 0;
	}

	public static void add( params string[] _strings )
	{
		for( int i=0; i<_strings.Length; i++ )
		{
			stringBuilder.Append( _strings[i] );
		}
	}

	public static string get()
	{
		return stringBuilder.ToString();
	}

	public static string getAdd( params string[] _strings )
	{
		add( _strings  );
		return get();
	}

	public static string New( params string[] _strings  )
	{
		clear();
		add( _strings );
		return get();
	}
}
