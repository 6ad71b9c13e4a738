# Vertical rail 60 x 40 mm: outline, x y in metres
0 0
0.06 0
0.06 0.04
0 0.04
