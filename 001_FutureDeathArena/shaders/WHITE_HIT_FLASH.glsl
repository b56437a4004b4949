// Pixel shader: every texel turns white and keeps its alpha times the tint's alpha.
#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	gl_FragColor = vec4(1.0, 1.0, 1.0, texture2D(ps_s0, vTexCoord0.xy).a * vFrontColor.a);
}
