/// <summary>
/// Enumerations for a slide view: a direction, a horizontal or vertical scroll axis, and
/// left/center/right or top/middle/bottom alignment for the slides and for the next and previous
/// buttons.
/// </summary>
public enum Direction {
	Up = 0,
	Left = 1,
	Right = 2,
}

public enum nextbuttonhorizontalalign {
	Left = 0,
	Center = 1,
	Right = 2,
}

public enum nextbuttonverticalalign {
	Top = 0,
	Middle = 1,
	Bottom = 2,
}

public enum previousbuttonhorizontalalign {
	Left = 0,
	Center = 1,
	Right = 2,
}

public enum previousbuttonverticalalign {
	Top = 0,
	Middle = 1,
	Bottom = 2,
}

public enum scrolltype {
	Horizontal = 0,
	Vertical = 1,
}

public enum slideshorizontalalign {
	Left = 0,
	Center = 1,
	Right = 2,
}

public enum slidesverticalalign {
	Top = 0,
	Middle = 1,
	Bottom = 2,
}
