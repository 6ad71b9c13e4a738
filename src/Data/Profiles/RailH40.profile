# Horizontal rail 40 x 40 mm: outline, x y in metres
0 0
0.04 0
0.04 0.04
0 0.04
