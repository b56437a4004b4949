// Pixel shader: a texel within 0.006 of ColorTarget_i (c0..c3), for i < ColorLength (c9.x),
// becomes ColorReplace_i (c4..c7); the first match wins. The tint's rgb is not used. Every
// texel's alpha is multiplied by ColorReplaceAlpha (c8.x) and the tint's alpha.
#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[10];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	vec4 texel = texture2D(ps_s0, vTexCoord0.xy);
	vec3 rgb = texel.rgb;
	for (int i = 3; i >= 0; i--)
	{
		if (float(i) < ps_uniforms_vec4[9].x - 0.5 && all(lessThan(abs(texel.rgb - ps_uniforms_vec4[i].xyz), vec3(0.006))))
		{
			rgb = ps_uniforms_vec4[i + 4].xyz;
		}
	}
	gl_FragColor = vec4(rgb, texel.a * ps_uniforms_vec4[8].x * vFrontColor.a);
}
