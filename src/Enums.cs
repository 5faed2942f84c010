public enum KnifeAttribute { Damage, Speed, Penetration }

public enum ValueChangingType { Add, Multiply }

// Idle is the default: a knife not yet thrown.
public enum KnifeMode { Idle, Throwed, Stuck }

public enum BoostUsingType { Once, Period }

// Unavailable is the default, where a new Boost starts.
public enum BoostMode { Unavailable, Available, Used }

public enum MagazineMode { Ready, Recharging }
