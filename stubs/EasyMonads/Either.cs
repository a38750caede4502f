// Stand-in for the EasyMonads package, which no registry reachable here serves.
// Only the members this project calls are written: Left holds the success value, Right the message.
namespace EasyMonads;

public readonly struct Either<TLeft, TRight>
{
    private readonly TLeft _left;
    private readonly TRight _right;

    public Either(TLeft left)
    {
        _left = left;
        _right = default!;
        IsRight = false;
    }

    public Either(TRight right)
    {
        _left = default!;
        _right = right;
        IsRight = true;
    }

    public bool IsRight { get; }

    public static Either<TLeft, TRight> From(TLeft left) => new(left);

    public TRight RightOrDefault(TRight defaultValue) => IsRight ? _right : defaultValue;

    public TLeft LeftOrDefault(TLeft defaultValue) => IsRight ? defaultValue : _left;

    public static implicit operator Either<TLeft, TRight>(TLeft left) => new(left);

    public static implicit operator Either<TLeft, TRight>(TRight right) => new(right);
}
