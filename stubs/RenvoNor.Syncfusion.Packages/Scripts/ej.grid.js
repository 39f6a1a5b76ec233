/* Stand-in for a Syncfusion package script. */
window.ej = window.ej || {};
ej.loaded = (ej.loaded || []).concat("Grid");
