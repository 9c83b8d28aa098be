/*
 * A method attribute that carries the enum Type passed to its constructor.
 */
using UnityEngine;
using System;

[AttributeUsage( AttributeTargets.Method )]
public class EnumActionAttribute : PropertyAttribute {
	public Type enumType;

	public EnumActionAttribute( Type enumType ) {
		this.enumType = enumType;
	}
}
