/// <summary>
/// A pair whose members can be changed after it is made (System.Tuple's cannot).
/// </summary>
public class Tuple<T1, T2>
{
	public T1 First { get; set; }
	public T2 Second { get; set; }

	public Tuple(T1 first, T2 second)
	{
		First = first;
		Second = second;
	}

	public override string ToString()
	{
		return string.Format("({0}, {1})", First, Second);
	}
}

/// <summary>
/// A triple whose members can be changed after it is made.
/// </summary>
public class Tuple<T1, T2, T3>
{
	public T1 First { get; set; }
	public T2 Second { get; set; }
	public T3 Third { get; set; }

	public Tuple(T1 first, T2 second, T3 third)
	{
		First = first;
		Second = second;
		Third = third;
	}

	public override string ToString()
	{
		return string.Format("({0}, {1}, {2})", First, Second, Third);
	}
}
